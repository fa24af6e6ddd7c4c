/*
 * Makes an animal follow the player while the player holds, in the selected inventory slot, an
 * item that the animal's breeding rules accept, within 10 units (100 squared). On start it saves
 * the pathfinder's water-avoidance flag and turns it off. On reset it restores the flag and sets a
 * 100-check cooldown during which ShouldExecute refuses. When set up as scared by player movement,
 * it gives up if the player, within 6 units, moves more than 0.1 units from the recorded spot or
 * turns more than 5 on either rotation axis.
 */
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;

using Planet.Tools;

using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAITempt : EntityAIBase, IEntityAITempt
    {
        private readonly ISingleplayerPlayer _temptingPlayer;
        /// <summary>
        /// Set only by the two-argument Initialize, and read by ShouldExecute, so that overload is
        /// the one to call.
        /// </summary>
        private IAgeableEntity _animal;
        private bool _avoidsWater;
        /// <summary>
        /// Cooldown counted down by each ShouldExecute call while positive; it starts at 0, so the
        /// first check can succeed.
        /// </summary>
        private int _delayTemptCounter;
        private float _rotationX;
        private float _rotationY;
        private bool _scaredByPlayerMovement;
        private float _x;
        private float _y;
        private float _z;

        public EntityAITempt(ISingleplayerPlayerHolder singleplayerPlayerHolder)
        {
            _temptingPlayer = singleplayerPlayerHolder.Player;
            MutexBits = 3;
        }

        public override bool ContinueExecuting()
        {
            if (_scaredByPlayerMovement)
            {
                // Stillness is checked only within 6 units (36 squared); farther away, the
                // reference position is just refreshed.
                if (Mob.GetDistanceSqrToEntity(_temptingPlayer) < 36f)
                {
                    // A squared limit of 0.01 lets the player drift up to 0.1 units.
                    if (_temptingPlayer.GetDistanceSqr(_x, _y, _z) > 0.01f)
                    {
                        return false;
                    }

                    if (Mathf.Abs(_temptingPlayer.GetCurrentRotationX() - _rotationX) > 5 ||
                        Mathf.Abs(_temptingPlayer.GetCurrentRotationY() - _rotationY) > 5)
                    {
                        return false;
                    }
                }
                else
                {
                    _x = _temptingPlayer.Position.x;
                    _y = _temptingPlayer.Position.y;
                    _z = _temptingPlayer.Position.z;
                }

                // The rotation reference is refreshed on each call, so the limit of 5 applies to
                // the change since the previous check, not since start.
                _rotationX = _temptingPlayer.GetCurrentRotationX();
                _rotationY = _temptingPlayer.GetCurrentRotationY();
            }

            return ShouldExecute();
        }

        public override void ResetTask()
        {
            base.ResetTask();
            _delayTemptCounter = 100;
            Mob.PathNavigate.AvoidsWater = _avoidsWater;
        }

        public override bool ShouldExecute()
        {
            if (_delayTemptCounter > 0)
            {
                _delayTemptCounter--;
                return false;
            }

            if (_temptingPlayer.GetDistanceSqrToEntity(Mob) > 100f)
            {
                return false;
            }

            ItemStack itemstack =
                _temptingPlayer.SingleplayerInventory.MainInventory[
                    _temptingPlayer.SingleplayerInventory.CurrentInventorySlot];
            return itemstack != null && _animal.Breeding.IsBreedingItem(itemstack);
        }

        public override void StartExecuting()
        {
            _x = _temptingPlayer.Position.x;
            _y = _temptingPlayer.Position.y;
            _z = _temptingPlayer.Position.z;
            _avoidsWater = Mob.PathNavigate.AvoidsWater;
            Mob.PathNavigate.AvoidsWater = false;
        }

        public override void UpdateTask()
        {
            // Within 2.5 units (6.25 squared) the animal stops rather than pushing into the
            // player.
            if (Mob.GetDistanceSqrToEntity(_temptingPlayer) < 6.25f)
            {
                Mob.PathNavigate.ClearPathEntity();
            }
            else
            {
                Mob.PathNavigate.TryMoveToEntityLiving(_temptingPlayer, Mob.Speed);
            }
        }

        public IEntityAIBase Initialize(IAgeableEntity mob, bool scaredByPlayer)
        {
            _animal = mob;
            _scaredByPlayerMovement = scaredByPlayer;
            return base.Initialize(mob);
        }
    }
}
