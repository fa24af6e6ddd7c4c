/*
 * Declares parameterless factory methods, each returning an AI task interface or, in one case,
 * IEntitySenses. Callers get an object here and then bind it through the Initialize overloads that
 * its interface declares. The factory holds no state and imposes no call order through this
 * interface.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IMobAITaskFactory
    {
        IEntityAIOwnerHurtTarget CreateEntityAIOwnerHurtTarget();
        IEntityAIOwnerHurtByTarget CreateEntityAIOwnerHurtByTarget();

        IEntityAIBeg CreateEntityAIBeg();

        IGhastAIFireballAttack CreateGhastAIFireballAttack();

        IGhastAILookAround CreateGhastAILookAround();

        IGhastAIRandomFly CreateGhastAIRandomFly();

        /// <summary>
        /// IEntityAISit declares no Initialize overload of its own, so the sit task is bound
        /// through the base Initialize(IMob) and then controlled through SetSit.
        /// </summary>
        IEntityAISit CreateEntityAISit();

        IEntityAIOcelotSit CreateEntityAIOcelotSit();

        IEntityAITargetNonTamed CreateEntityAITargetNonTamed();

        IEntityAIFollowOwner CreateEntityAIFollowOwner();

        IEntityAITargetAggressor CreateEntityAITargetAggressor();

        IEntityAIPanic CreateEntityAIPanic();

        IEntityAISwimming CreateEntityAISwimming();

        IEntityAIMate CreateEntityAIMate();

        IEntityAIEatGrass CreateEntityAIEatGrass();

        IEntityAIWander CreateEntityAIWander();

        IEntityAIWatchClosest CreateEntityAIWatchClosest();

        IEntityAILookIdle CreateEntityAILookIdle();

        /// <summary>
        /// The take-block and place-block tasks are each initialized with an IEnderman.
        /// </summary>
        IEntityAITakeBlock CreateEntityAITakeBlock();

        IEntityAIPlaceBlock CreatEntityAIPlaceBlock();

        IEntityAITempt CreateEntityAITempt();

        IEntityAILeapAtTarget CreateEntityAILeapAtTarget();

        /// <summary>
        /// IEntityAIHurtByAggressor extends IEntityAIHurtByTarget, so this factory and the next one
        /// both yield objects usable as hurt-by-target tasks.
        /// </summary>
        IEntityAIHurtByTarget CreateEntityAIHurtByTarget();

        IEntityAIHurtByAggressor CreateEntityAIHurtByAggressor();

        IEntityAIRestrictSun CreateEntityAIRestrictSun();

        IEntityAIFleeSun CreateEntityAIFleeSun();

        /// <summary>
        /// IEntitySenses does not extend IEntityAIBase, so this result is not an AI task and is
        /// bound through its own Initialize(IMob).
        /// </summary>
        IEntitySenses CreateEntitySenses();

        /// <summary>
        /// IEntityAIFindPlayer, IEntityAITargetNonTamed and the light-level variant all extend
        /// IEntityAINearestAttackableTarget and share its Initialize overloads.
        /// </summary>
        IEntityAINearestAttackableTarget CreateEntityAINearestAttackableTarget();

        IEntityAIFindPlayer CreateEntityAIFindPlayer();

        IEntityAIMoveTowardsRestriction CreateEntityAIMoveTowardsRestriction();

        IEntityAIAttackOnCollide CreateEntityAIAttackOnCollide();

        IEntityAINearestAttackableTargetByLightLevel CreateEntityAINearestAttackableTargetByLightLevel();

        IEntityAIDoorInteract CreateEntityAIDoorInteract();

        IEntityAIBreakDoor CreateEntityAIBreakDoor();

        IEntityAIFollowParent CreateEntityAIFollowParent();

        IEntityAIArrowAttack CreateEntityAIArrowAttack();

        IWitchAIPotionsAttack CreateWitchAIPotionsAttack();

        IWitchAIStatusEffects CreateWitchAIStatusEffects();

        IEntityAIAvoidEntity CreateEntityAIAvoidEntity();

        IEntityAIRaidFarm CreateEntityAIRaidFarm();

        IEntityAICreeperExplosion CreateEntityAICreeperExplosion();

        IEntityAISlimeFloat CreateEntityAISlimeFloat();

        IEntityAIRandomFace CreateEntityAIRandomFace();

        IEntityAIHop CreateEntityAIHop();

        IEntityAIHideInStone CreateEntityAIHideInStone();

        IEntityAISummonSilverfish CreateEntityAISummonSilverfish();

        ISlimeAIAttack CreateSlimeAIAttack();

        IBlazeAIFireballAttack CreateBlazeAIFireballAttack();

        IEntityAIMoveTowardsTarget CreateEntityAIMoveTowardsTarget();
    }
}
