/*
 * Retaliation task for a zombie pigman. It works like EntityAIHurtByTarget but makes the pigman
 * angry before the base task starts. This Initialize must be used, since StartExecuting reads the
 * stored pigman.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIHurtByAggressor : EntityAIHurtByTarget, IEntityAIHurtByAggressor
    {
        private IZombiePigman _zombiePigman;

        public EntityAIHurtByAggressor(IEntityPhysicsService entityPhysicsService) : base(entityPhysicsService)
        {
        }

        public override void StartExecuting()
        {
            _zombiePigman.BeAngry();
            base.StartExecuting();
        }

        public IEntityAIBase Initialize(IZombiePigman zombiePigman)
        {
            _zombiePigman = zombiePigman;
            return Initialize(zombiePigman, true);
        }
    }
}
