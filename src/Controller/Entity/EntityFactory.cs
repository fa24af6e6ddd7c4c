/*
 * Turns entity kinds into view objects by resolving interfaces from a Ninject kernel.
 * CreateMapEntity is the main entry point: it switches on a protocol entity type, uses the baby
 * flag to pick a young variant for some species, and hands the request to a small private helper
 * that calls Kernel.Get for one view interface. The unknown-mob and unknown-projectile views catch
 * any type without its own case. Whether each call returns a fresh object or a shared one depends
 * on how the kernel binds each interface, not on this class.
 */
using Ninject;
using Planet.View.Entity;
using Planet.View.Entity.Mobs;
using protocol;
using UnityEngine;
using Uniject;


namespace Planet.Controller.Entity
{
    /// <summary>
    /// Keeps no state of its own beyond the kernel it was built with, so calls can come in any
    /// order, and a given kernel gives the same kind of view for the same arguments.
    /// </summary>
    public class EntityFactory : Uniject.Factory, IEntityFactory
    {
        /// <summary>
        /// The kernel goes to the base factory, and every Create method below resolves through
        /// Kernel, so this kernel needs a binding for each view interface that might be asked for.
        /// </summary>
        public EntityFactory(IKernel kernel)
            : base(kernel)
        {
        }

        /// <summary>
        /// Droppable items and enemies are resolved straight from the kernel rather than going
        /// through the entity-type switch.
        /// </summary>
        public IDroppableItemView CreateDroppableItem()
        {
            return Kernel.Get<IDroppableItemView>();
        }

        public IEnemyView CreateEnemy()
        {
            return Kernel.Get<IEnemyView>();
        }

        /// <summary>
        /// The baby flag only matters for zombie, cow, sheep, pig, chicken, rabbit, ocelot, wolf
        /// and zombie pigman. The projectile flag is read only in the default branch, so a listed
        /// type such as ARROW yields the arrow view even if the flag is false.
        /// </summary>
        public IMapEntityView CreateMapEntity(pMapEntityType type, bool isBaby, bool isProjectile)
        {
            switch (type)
            {
                // For example, ZOMBIE with the baby flag true resolves IZombieBabyMobView, and
                // with it false resolves IZombieMobView.
                case pMapEntityType.ZOMBIE:
                    return isBaby ? CreateZombieBabyMob() : CreateZombieMob();
                case pMapEntityType.COW:
                    return isBaby ? CreateCalfMob() : CreateCowMob();
                case pMapEntityType.SHEEP:
                    return isBaby ? CreateLambMob() : CreateSheepMob();
                // Spider, skeleton, creeper, slime, witch, enderman, silverfish, ghast and iron
                // golem have no young variant here, so the baby flag is ignored for them.
                case pMapEntityType.SPIDER:
                    return CreateSpiderMob();
                case pMapEntityType.PIG:
                    return isBaby ? CreatePigletMob() : CreatePigMob();
                case pMapEntityType.SKELETON:
                    return CreateSkeletonMob();
                case pMapEntityType.CREEPER:
                    return CreateCreeperMob();
                case pMapEntityType.CHICKEN:
                    return isBaby ? CreateChickMob() : CreateChickenMob();
                case pMapEntityType.SLIME:
                    return CreateSlimeMob();
                case pMapEntityType.RABBIT:
                    return isBaby ? CreateRabbitChildMob() : CreateRabbitMob();
                case pMapEntityType.WITCH:
                    return CreateWitchMob();
                case pMapEntityType.SNOWBALL:
                    return CreateSnowballItem();
                case pMapEntityType.EGG:
                    return CreateEggItem();
                case pMapEntityType.ARROW:
                    return CreateArrowItem();
                case pMapEntityType.LIGHTNING:
                    return CreateLightning();
                // This case reuses the public CreateSplashPotion, so both paths resolve the same
                // interface.
                case pMapEntityType.SPLASH_POTION:
                    return CreateSplashPotion();
                case pMapEntityType.FALLING_BLOCK:
                    return CreateFallingBlock();
                case pMapEntityType.OCELOT:
                    return isBaby ? CreateOcelotKittenMob() : CreateOcelotMob();
                case pMapEntityType.WOLF:
                    return isBaby ? CreateWolflingMob() : CreateWolfMob();
                case pMapEntityType.FISHING_HOOK:
                    return CreateFishingHook();
                case pMapEntityType.ENDERMAN:
                    return CreateEndermanMob();
                case pMapEntityType.ZOMBIE_PIG:
                    // The cast to IMapEntityView gives the two branches of the conditional a
                    // shared result type.
                    return isBaby ? (IMapEntityView)CreateZombiePigmanBabyMob() : CreateZombiePigmanMob();
                case pMapEntityType.SILVERFISH:
                    return CreateSilverfishMob();
                case pMapEntityType.GHAST:
                    return CreateGhastMob();
                case pMapEntityType.IRON_GOLEM:
                    return CreateIronGolem();
                case pMapEntityType.GHAST_FIREBALL:
                    return CreateGhastFireballEntity();
                // Any type without its own case ends up here. For example, an unlisted type with
                // the projectile flag true resolves IUnknownProjectileEntityView, and with it
                // false resolves IUnknownMobView. Either way the caller still gets a view instead
                // of an exception.
                default:
                    //check if mob or projectile
                    return isProjectile ? (IMapEntityView)CreateUnknownProjectileEntity() : CreateUnknownMob();
            }
        }

        /// <summary>
        /// TNT has no case in CreateMapEntity, so this public method is the only way in this class
        /// to get its view.
        /// </summary>
        public ITNTItemView CreateTNTItem()
        {
            return Kernel.Get<ITNTItemView>();
        }

        public ISplashEntityView CreateSplashPotion()
        {
            return Kernel.Get<ISplashEntityView>();
        }

        /// <summary>
        /// Each private helper resolves exactly one view interface and adds no setup of its own.
        /// Any configuration of the returned view has to come from the kernel binding or from the
        /// caller.
        /// </summary>
        private IEndermanMobView CreateEndermanMob()
        {
            return Kernel.Get<IEndermanMobView>();
        }

        private IFallingBlockEntityView CreateFallingBlock()
        {
            return Kernel.Get<IFallingBlockEntityView>();
        }

        private ILightningEntityView CreateLightning()
        {
            return Kernel.Get<ILightningEntityView>();
        }

        private IArrowEntityView CreateArrowItem()
        {
            return Kernel.Get<IArrowEntityView>();
        }

        private IFishingHookEntityView CreateFishingHook()
        {
            return Kernel.Get<IFishingHookEntityView>();
        }

        private ICalfMobView CreateCalfMob()
        {
            return Kernel.Get<ICalfMobView>();
        }

        private IChickenMobView CreateChickenMob()
        {
            return Kernel.Get<IChickenMobView>();
        }

        private IChickMobView CreateChickMob()
        {
            return Kernel.Get<IChickMobView>();
        }

        private ICowMobView CreateCowMob()
        {
            return Kernel.Get<ICowMobView>();
        }

        private ICreeperMobView CreateCreeperMob()
        {
            return Kernel.Get<ICreeperMobView>();
        }

        private ISkeletonMobView CreateSkeletonMob()
        {
            return Kernel.Get<ISkeletonMobView>();
        }

        private ILambMobView CreateLambMob()
        {
            return Kernel.Get<ILambMobView>();
        }

        private IPigletMobView CreatePigletMob()
        {
            return Kernel.Get<IPigletMobView>();
        }

        private IPigMobView CreatePigMob()
        {
            return Kernel.Get<IPigMobView>();
        }

        private IOcelotMobView CreateOcelotMob()
        {
            return Kernel.Get<IOcelotMobView>();
        }

        private IOcelotKittenMobView CreateOcelotKittenMob()
        {
            return Kernel.Get<IOcelotKittenMobView>();
        }

        private IRabbitMobView CreateRabbitMob()
        {
            return Kernel.Get<IRabbitMobView>();
        }

        /// <summary>
        /// Resolves the child interface but returns it as IRabbitMobView, so callers of this helper
        /// see a young rabbit through the adult rabbit's interface.
        /// </summary>
        private IRabbitMobView CreateRabbitChildMob()
        {
            return Kernel.Get<IRabbitChildMobView>();
        }

        private ISheepMobView CreateSheepMob()
        {
            return Kernel.Get<ISheepMobView>();
        }

        private ISlimeMobView CreateSlimeMob()
        {
            return Kernel.Get<ISlimeMobView>();
        }

        private ISnowballEntityView CreateSnowballItem()
        {
            return Kernel.Get<ISnowballEntityView>();
        }

        private ISilverfishMobView CreateSilverfishMob()
        {
            return Kernel.Get<ISilverfishMobView>();
        }

        private IIronGolemMobView CreateIronGolem()
        {
            return Kernel.Get<IIronGolemMobView>();
        }

        private IEggEntityView CreateEggItem()
        {
            return Kernel.Get<IEggEntityView>();
        }

        private ISpiderMobView CreateSpiderMob()
        {
            return Kernel.Get<ISpiderMobView>();
        }

        private IZombieBabyMobView CreateZombieBabyMob()
        {
            return Kernel.Get<IZombieBabyMobView>();
        }

        private IZombieMobView CreateZombieMob()
        {
            return Kernel.Get<IZombieMobView>();
        }

        private IWitchMobView CreateWitchMob()
        {
            return Kernel.Get<IWitchMobView>();
        }

        private IWolfMobView CreateWolfMob()
        {
            return Kernel.Get<IWolfMobView>();
        }

        private IWolflingMobView CreateWolflingMob()
        {
            return Kernel.Get<IWolflingMobView>();
        }

        private IUnknownMobView CreateUnknownMob()
        {
            return Kernel.Get<IUnknownMobView>();
        }

        private IUnknownProjectileEntityView CreateUnknownProjectileEntity()
        {
            return Kernel.Get<IUnknownProjectileEntityView>();
        }

        /// <summary>
        /// The pigman pair below is the source of the two branch types that the ZOMBIE_PIG case has
        /// to cast to a common type.
        /// </summary>
        private IZombiePigmanMobView CreateZombiePigmanMob()
        {
            return Kernel.Get<IZombiePigmanMobView>();
        }

        private IZombiePigmanBabyMobView CreateZombiePigmanBabyMob()
        {
            return Kernel.Get<IZombiePigmanBabyMobView>();
        }

        private IGhastMobView CreateGhastMob()
        {
            return Kernel.Get<IGhastMobView>();
        }

        /// <summary>
        /// Only reached for GHAST_FIREBALL. Other projectiles without their own case get the
        /// unknown-projectile view through the default branch.
        /// </summary>
        private IGhastFireballEntityView CreateGhastFireballEntity()
        {
            return Kernel.Get<IGhastFireballEntityView>();
        }
    }
}
