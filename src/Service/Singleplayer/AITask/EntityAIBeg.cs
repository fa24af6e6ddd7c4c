/*
 * Keeps a wolf begging while the player stands within a set distance holding item id 352, for a
 * random 40 to 79 updates. Initialize(mob, dist) must supply the wolf and the distance before
 * ShouldExecute runs.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIBeg : EntityAIBase, IEntityAIBeg
    {
        private readonly ISingleplayerPlayerHolder _playerHolder;

        private float _dist;
        private int _ticks;
        private IWolf _wolf;

        public EntityAIBeg(ISingleplayerPlayerHolder playerHolder)
        {
            _playerHolder = playerHolder;
            MutexBits = 2;
        }

        public override bool ShouldExecute()
        {
            var squaredDist = _playerHolder.Player.GetDistanceSqrToEntity(_wolf);
            var hand = _playerHolder.Player.SingleplayerInventory.CurrentItem;

            // Squared distances are compared, so no square root is needed. With _dist 8 the limit
            // is 64, and a player about 7.9 units away (62.4 squared) qualifies.
            return squaredDist <= _dist * _dist && hand != null && hand.Item.Id == 352;
        }

        public override bool ContinueExecuting()
        {
            return ShouldExecute() && _ticks >= 0;
        }

        public override void UpdateTask()
        {
            _ticks--;
        }

        public override void StartExecuting()
        {
            // Unity's integer Range excludes its upper bound, so this yields 40 to 79.
            _ticks = UnityEngine.Random.Range(40, 80);
        }

        public IEntityAIBase Initialize(IMob mob, float dist)
        {
            _wolf = mob as IWolf;
                _dist = dist;
                return Initialize( mob);

        }
    }
}
