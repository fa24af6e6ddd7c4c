/*
 * Turns an entity type code into a singleplayer entity by asking the dependency-injection kernel,
 * held by the Factory base, for the matching interface. The concrete class and its lifetime
 * therefore come from the kernel's bindings, not from this code. There are two overloads: one
 * takes the protocol's pMapEntityType and the other the game's own EntityType. Both send the same
 * kind, such as OCELOT and Ocelot, to the same interface. They differ on unknown input: the
 * protocol overload returns null, while the EntityType overload throws.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Singleplayer.Entity.Mobs;
using Ninject;
using Uniject;
using Uniject.Interface;
using protocol;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerEntityFactory : Factory, ISingleplayerEntityFactory
    {
        /// <summary>
        /// The kernel goes straight to the Factory base, which exposes it as Kernel for every
        /// lookup below.
        /// </summary>
        public SingleplayerEntityFactory(IKernel kernel) : base(kernel)
        {
        }

        /// <summary>
        /// The factory keeps no state of its own beyond the base's kernel, so there is nothing to
        /// free and null is returned.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return null;
        }

        /// <summary>
        /// Covers fewer kinds than the EntityType overload: no young animals, and of the
        /// projectiles only the ghast fireball. A value not listed falls through to the final
        /// return, so callers must be ready for null.
        /// </summary>
        public ISingleplayerEntity CreateEntity(pMapEntityType type)
        {
            switch (type)
            {
                case pMapEntityType.OCELOT:
                    return Kernel.Get<IOcelot>();
                case pMapEntityType.ITEM:
                    return Kernel.Get<ISingleplayerDroppableItem>();
                case pMapEntityType.PIG:
                    return Kernel.Get<IPig>();
                case pMapEntityType.SHEEP:
                    return Kernel.Get<ISheep>();
                case pMapEntityType.COW:
                    return Kernel.Get<ICow>();
                case pMapEntityType.ZOMBIE:
                    return Kernel.Get<IZombie>();
                case pMapEntityType.SPIDER:
                    return Kernel.Get<ISpider>();
                case pMapEntityType.SILVERFISH:
                    return Kernel.Get<ISilverfish>();
                // The protocol member is spelled IRON_GOLIM; it still resolves to IIronGolem, the
                // same interface EntityType.IronGolem gets.
                case pMapEntityType.IRON_GOLIM:
                    return Kernel.Get<IIronGolem>();
                case pMapEntityType.WOLF:
                    return Kernel.Get<IWolf>();
                case pMapEntityType.CREEPER:
                    return Kernel.Get<ICreeper>();
                case pMapEntityType.TNT:
                    return Kernel.Get<ISingleplayerTNT>();
                case pMapEntityType.WITCH:
                    return Kernel.Get<IWitch>();
                case pMapEntityType.FALLING_BLOCK:
                    return Kernel.Get<ISingleplayerFallingBlock>();
                case pMapEntityType.GHAST:
                    return Kernel.Get<IGhast>();
                case pMapEntityType.GHAST_FIREBALL:
                    return Kernel.Get<ISingleplayerGhastFireball>();
            }

            // Reached for any pMapEntityType not listed above; no exception is raised on this
            // path.
            return null;
        }


        /// <summary>
        /// Maps each listed EntityType to its own interface, including young forms such as
        /// ZombieBaby, Piglet or Wolfling and projectiles such as Arrow and Snowball. Each call
        /// asks the kernel afresh, so whether two calls share an instance depends on the binding.
        /// </summary>
        public ISingleplayerEntity CreateEntity(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Cow:
                    return Kernel.Get<ICow>();
                case EntityType.Pig:
                    return Kernel.Get<IPig>();
                case EntityType.Sheep:
                    return Kernel.Get<ISheep>();
                case EntityType.Spider:
                    return Kernel.Get<ISpider>();
                case EntityType.Zombie:
                    return Kernel.Get<IZombie>();
                case EntityType.ZombieBaby:
                    return Kernel.Get<IZombieBaby>();
                case EntityType.Item:
                    return Kernel.Get<ISingleplayerDroppableItem>();
                case EntityType.Piglet:
                    return Kernel.Get<IPiglet>();
                case EntityType.Lamb:
                    return Kernel.Get<ILamb>();
                case EntityType.Calf:
                    return Kernel.Get<ICalf>();
                case EntityType.Rabbit:
                    return Kernel.Get<IRabbit>();
                case EntityType.RabbitChild:
                    return Kernel.Get<IRabbitChild>();
                case EntityType.Creeper:
                    return Kernel.Get<ICreeper>();
                case EntityType.Slime:
                    return Kernel.Get<ISlime>();
                case EntityType.TNT:
                    return Kernel.Get<ISingleplayerTNT>();
                case EntityType.Chick:
                    return Kernel.Get<IChick>();
                case EntityType.Chicken:
                    return Kernel.Get<IChicken>();
                case EntityType.Skeleton:
                    return Kernel.Get<ISkeleton>();
                case EntityType.Arrow:
                    return Kernel.Get<ISingleplayerArrow>();
                case EntityType.Egg:
                    return Kernel.Get<ISingleplayerEgg>();
                case EntityType.SplashPotion:
                    return Kernel.Get<ISingleplayerSplashPotion>();
                case EntityType.Witch:
                    return Kernel.Get<IWitch>();
                case EntityType.FallingBlock:
                    return Kernel.Get<ISingleplayerFallingBlock>();
                case EntityType.Lightning:
                    return Kernel.Get<ISingleplayerLightning>();
                case EntityType.Snowball:
                    return Kernel.Get<ISingleplayerSnowball>();
                case EntityType.Fireball:
                    return Kernel.Get<ISingleplayerFireball>();
                case EntityType.Blaze:
                    return Kernel.Get<IBlaze>();
                case EntityType.ZombiePigman:
                    return Kernel.Get<IZombiePigman>();
                case EntityType.ZombiePigmanBaby:
                    return Kernel.Get<IZombiePigmanBaby>();
                case EntityType.Enderman:
                    return Kernel.Get<IEnderman>();
                case EntityType.FishingHook:
                    return Kernel.Get<IFishingHook>();
                case EntityType.Ocelot:
                    return Kernel.Get<IOcelot>();
                case EntityType.Silverfish:
                    return Kernel.Get<ISilverfish>();
                case EntityType.Wolf:
                    return Kernel.Get<IWolf>();
                case EntityType.Ghast:
                    return Kernel.Get<IGhast>();
                case EntityType.GhastFireball:
                    return Kernel.Get<ISingleplayerGhastFireball>();
                case EntityType.OcelotKitten:
                    return Kernel.Get<IOcelotKitten>();
                case EntityType.Wolfling:
                    return Kernel.Get<IWolfling>();
                case EntityType.Dog:
                    return Kernel.Get<IDog>();
                case EntityType.Foal:
                    return Kernel.Get<IFoal>();
                case EntityType.Horse:
                    return Kernel.Get<IHorse>();
                case EntityType.Turkey:
                    return Kernel.Get<ITurkey>();
                case EntityType.PumpkinHead:
                    return Kernel.Get<IPumpkinHead>();
                case EntityType.IronGolem:
                    return Kernel.Get<IIronGolem>();
                // Any value not listed ends here, including an integer cast to EntityType, instead
                // of returning null as the other overload does. A new EntityType member therefore
                // needs a case here, or creating it will throw.
                default:
                    throw new ArgumentOutOfRangeException("Type is not available: " + entityType);
            }
        }
    }
}
