/*
 * Makes a tamed ocelot that is not staying sit for a random time. Sitting starts once the block
 * search inherited from EntityAIMoveToBlock accepts a nearby block whose block above has id 54, 62
 * or 26. Initialize casts the mob to IOcelot.
 */
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIOcelotSit : EntityAIMoveToBlock, IEntityAIOcelotSit
    {
        private IOcelot _ocelot;
        private int _ticks;


        public EntityAIOcelotSit()
        {
        }

        public override bool ContinueExecuting()
        {
            bool result = base.ContinueExecuting();

            // This is a short-circuit: the sit timer counts down only on calls where navigation
            // has no path.
            return result || --_ticks > 0;
        }

        public override void ResetTask()
        {
            _ocelot.IsStaying = false;
            base.ResetTask();
        }

        public override bool ShouldExecute()
        {
            return _ocelot.Tame.IsTamed && !_ocelot.IsStaying && base.ShouldExecute();
        }

        public override void StartExecuting()
        {
            // Unlike the base start, no path is set and no search cooldown begins. The ocelot
            // stops navigating and sits for 500 to 999 ticks.
            Mob.PathNavigate.ClearPathEntity();
            _ticks = Random.Range(500, 1000);
            Mob.SetAnimation(pMobAnimation.Sitting);
            _ocelot.AiSit.SetSit(true);
        }

        public override void UpdateTask()
        {
            base.UpdateTask();
            // IsStaying turns true while the owner is more than 12 blocks away (squared 144), and
            // ResetTask clears it again.
            _ocelot.IsStaying = _ocelot.Tame.Owner.GetDistanceSqrToEntity(_ocelot) > (12 * 12);
        }

        public override IEntityAIMoveToBlock Initialize(IMob mob, int distance)
        {
            _ocelot = (IOcelot)mob;
            return base.Initialize(mob, distance);
        }

        protected override bool ShouldMoveTo(Vector3i position)
        {
            BlockData data = _ocelot.Map.GetBlockData(position + Vector3i.Up);
            return data.Id == 54 || data.Id == 62 || data.Id == 26;
        }
    }
}
