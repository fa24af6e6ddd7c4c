/*
 * Hands out mob AI task objects and entity senses by asking a Ninject kernel for the requested
 * interface, with one parameterless Create method per interface. No method adds logic of its own:
 * the kernel builds each object, fills its constructor dependencies, and applies whatever scope
 * its binding declares. The returned objects are not tied to any mob yet. Callers configure them
 * afterwards, as the witch tasks do through their Initialize methods. Any resolution failure
 * thrown by the kernel reaches the caller unchanged.
 */
using Ninject;
using Planet.Model.Singleplayer.Entity.Mobs;

namespace Planet.Service.Singleplayer.AITask
{
    public class MobAITaskFactory: IMobAITaskFactory
    {
        /// <summary>
        /// The only state here; every Create method reads it and nothing writes it after
        /// construction, so one factory instance can serve any number of requests.
        /// </summary>
        private readonly IKernel _kernel;

        /// <summary>
        /// The kernel is stored without a null check, so a missing kernel shows up only as a
        /// NullReferenceException on the first Create call.
        /// </summary>
        public MobAITaskFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        /// <summary>
        /// Whether two calls return distinct objects depends on the binding's scope, not on this
        /// method; per-mob task state is only kept apart when the binding yields a fresh instance
        /// per request.
        /// </summary>
        public IEntityAIPanic CreateEntityAIPanic()
        {
            return _kernel.Get<IEntityAIPanic>();
        }

        public IEntityAISwimming CreateEntityAISwimming()
        {
            return _kernel.Get<IEntityAISwimming>();
        }

        public IEntityAIMate CreateEntityAIMate()
        {
            return _kernel.Get<IEntityAIMate>();
        }

        public IEntityAIEatGrass CreateEntityAIEatGrass()
        {
            return _kernel.Get<IEntityAIEatGrass>();
        }

        public IEntityAIWander CreateEntityAIWander()
        {
            return _kernel.Get<IEntityAIWander>();
        }

        public IEntityAIWatchClosest CreateEntityAIWatchClosest()
        {
            return _kernel.Get<IEntityAIWatchClosest>();
        }

        public IEntityAILookIdle CreateEntityAILookIdle()
        {
            return _kernel.Get<IEntityAILookIdle>();
        }

        public IEntityAITempt CreateEntityAITempt()
        {
            return _kernel.Get<IEntityAITempt>();
        }

        /// <summary>
        /// Entity senses are not a task, but they come from the same kernel and get their
        /// constructor dependencies the same way.
        /// </summary>
        public IEntitySenses CreateEntitySenses()
        {
            return _kernel.Get<IEntitySenses>();
        }

        public IEntityAILeapAtTarget CreateEntityAILeapAtTarget()
        {
            return _kernel.Get<IEntityAILeapAtTarget>();
        }

        public IEntityAIHurtByTarget CreateEntityAIHurtByTarget()
        {
            return _kernel.Get<IEntityAIHurtByTarget>();
        }

        public IEntityAIRestrictSun CreateEntityAIRestrictSun()
        {
            return _kernel.Get<IEntityAIRestrictSun>();
        }

        public IEntityAIFleeSun CreateEntityAIFleeSun()
        {
            return _kernel.Get<IEntityAIFleeSun>();
        }

        public IEntityAINearestAttackableTarget CreateEntityAINearestAttackableTarget()
        {
            return _kernel.Get<IEntityAINearestAttackableTarget>();
        }

        public IEntityAIMoveTowardsRestriction CreateEntityAIMoveTowardsRestriction()
        {
            return _kernel.Get<IEntityAIMoveTowardsRestriction>();
        }

        public IEntityAIAttackOnCollide CreateEntityAIAttackOnCollide()
        {
            return _kernel.Get<IEntityAIAttackOnCollide>();
        }

        public IEntityAINearestAttackableTargetByLightLevel CreateEntityAINearestAttackableTargetByLightLevel()
        {
            return _kernel.Get<IEntityAINearestAttackableTargetByLightLevel>();
        }

        /// <summary>
        /// Door interaction and door breaking are resolved through separate interfaces, so each can
        /// be bound to its own implementation.
        /// </summary>
        public IEntityAIDoorInteract CreateEntityAIDoorInteract()
        {
            return _kernel.Get<IEntityAIDoorInteract>();
        }

        public IEntityAIBreakDoor CreateEntityAIBreakDoor()
        {
            return _kernel.Get<IEntityAIBreakDoor>();
        }

        public IEntityAIFollowParent CreateEntityAIFollowParent()
        {
            return _kernel.Get<IEntityAIFollowParent>();
        }

        public IEntityAIArrowAttack CreateEntityAIArrowAttack()
        {
            return _kernel.Get<IEntityAIArrowAttack>();
        }

        /// <summary>
        /// The resolved witch tasks still need their Initialize call with the witch before use,
        /// since that call is where they store the mob.
        /// </summary>
        public IWitchAIPotionsAttack CreateWitchAIPotionsAttack()
        {
            return _kernel.Get<IWitchAIPotionsAttack>();
        }

        public IWitchAIStatusEffects CreateWitchAIStatusEffects()
        {
	        return _kernel.Get<IWitchAIStatusEffects>();
        }

        public IEntityAIAvoidEntity CreateEntityAIAvoidEntity()
        {
	        return _kernel.Get<IEntityAIAvoidEntity>();
        }

        public IEntityAIRaidFarm CreateEntityAIRaidFarm()
        {
	        return _kernel.Get<IEntityAIRaidFarm>();
        }

        public IEntityAICreeperExplosion CreateEntityAICreeperExplosion()
        {
	        return _kernel.Get<IEntityAICreeperExplosion>();
        }

        public IEntityAISlimeFloat CreateEntityAISlimeFloat()
        {
	        return _kernel.Get<IEntityAISlimeFloat>();
        }

        public IEntityAIRandomFace CreateEntityAIRandomFace()
        {
	        return _kernel.Get<IEntityAIRandomFace>();
        }

        public IEntityAIHop CreateEntityAIHop()
        {
	        return _kernel.Get<IEntityAIHop>();
        }

        /// <summary>
        /// SlimeAIAttack has a parameterless constructor, while WitchAIStatusEffects asks for an
        /// IStatusEffectService, which the kernel supplies while resolving; changing the binding
        /// for such a dependency affects every object made here.
        /// </summary>
        public ISlimeAIAttack CreateSlimeAIAttack()
        {
	        return _kernel.Get<ISlimeAIAttack>();
        }

        public IGhastAIRandomFly CreateGhastAIRandomFly()
        {
	        return _kernel.Get<IGhastAIRandomFly>();
        }

        public IGhastAILookAround CreateGhastAILookAround()
        {
	        return _kernel.Get<IGhastAILookAround>();
        }

        public IGhastAIFireballAttack CreateGhastAIFireballAttack()
        {
	        return _kernel.Get<IGhastAIFireballAttack>();
        }

        public IBlazeAIFireballAttack CreateBlazeAIFireballAttack()
        {
	        return _kernel.Get<IBlazeAIFireballAttack>();
        }

        public IEntityAIHurtByAggressor CreateEntityAIHurtByAggressor()
        {
	        return _kernel.Get<IEntityAIHurtByAggressor>();
        }

        public IEntityAITargetAggressor CreateEntityAITargetAggressor()
        {
            return _kernel.Get<IEntityAITargetAggressor>();
        }

        public IEntityAIFindPlayer CreateEntityAIFindPlayer()
        {
            return _kernel.Get<IEntityAIFindPlayer>();
        }

        public IEntityAITakeBlock CreateEntityAITakeBlock()
        {
	        return _kernel.Get<IEntityAITakeBlock>();
        }

        public IEntityAIPlaceBlock CreatEntityAIPlaceBlock()
        {
	        return _kernel.Get<IEntityAIPlaceBlock>();
        }

        public IEntityAISit CreateEntityAISit()
        {
            return _kernel.Get<IEntityAISit>();
        }

        public IEntityAIOcelotSit CreateEntityAIOcelotSit()
        {
            return _kernel.Get<IEntityAIOcelotSit>();
        }

        public IEntityAITargetNonTamed CreateEntityAITargetNonTamed()
        {
            return _kernel.Get<IEntityAITargetNonTamed>();
        }

        public IEntityAIFollowOwner CreateEntityAIFollowOwner()
        {
            return _kernel.Get<IEntityAIFollowOwner>();
        }

        /// <summary>
        /// Each call asks the kernel afresh; nothing is cached in the factory, so repeated calls
        /// cost one resolution each.
        /// </summary>
        public IEntityAIBeg CreateEntityAIBeg()
        {
            return _kernel.Get<IEntityAIBeg>();
        }

        public IEntityAIHideInStone CreateEntityAIHideInStone()
        {
            return _kernel.Get<IEntityAIHideInStone>();
        }

        public IEntityAISummonSilverfish CreateEntityAISummonSilverfish()
        {
            return _kernel.Get<IEntityAISummonSilverfish>();
        }

        public IEntityAIOwnerHurtTarget CreateEntityAIOwnerHurtTarget()
        {
            return _kernel.Get<IEntityAIOwnerHurtTarget>();
        }

        public IEntityAIOwnerHurtByTarget CreateEntityAIOwnerHurtByTarget()
        {
            return _kernel.Get<IEntityAIOwnerHurtByTarget>();
        }

        /// <summary>
        /// Ninject throws an ActivationException when it finds no usable binding or cannot satisfy
        /// a constructor; like the other methods, this one lets it propagate.
        /// </summary>
        public IEntityAIMoveTowardsTarget CreateEntityAIMoveTowardsTarget()
        {
            return _kernel.Get<IEntityAIMoveTowardsTarget>();
        }
    }
}
