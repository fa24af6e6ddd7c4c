/*
 * Lets a mob either wander or, when it stands on stone, cobblestone or stone bricks, hide by
 * turning the block below it into block 97 and removing itself from the world. ShouldExecute makes
 * that choice and records it in _isHide, and StartExecuting acts on the flag. ContinueExecuting
 * ends a hiding run at once, so only the wandering branch keeps running through the EntityAIWander
 * base.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIHideInStone : EntityAIWander, IEntityAIHideInStone
    {
        /// <summary>
        /// Maps each accepted block id to the metadata written with block 97. Its keys are the same
        /// three ids the checks in ShouldExecute and StartExecuting accept, so the lookup always
        /// finds its key.
        /// </summary>
        private Dictionary<byte, byte> _keyTextureMonsterEggBlock = new Dictionary<byte, byte>
                                                                       {
                                                                           {1, 0}, //Stone
                                                                           {4, 1}, //Cobblestone
                                                                           {98, 2} //Stone bricks
                                                                       };

        private readonly IBlocksProcessService _blockProcessService;
        private readonly IEntityPhysicsService _entityPhysicsService;
        private bool _isHide;

        public EntityAIHideInStone(IRandomPositionGenerator randomPositionGenerator, IBlocksProcessService blockProcessService, IEntityPhysicsService entityPhysicsService) : base(randomPositionGenerator)
        {
            _blockProcessService = blockProcessService;
            _entityPhysicsService = entityPhysicsService;
        }

        public override bool ContinueExecuting()
        {
            return !_isHide && base.ContinueExecuting();
        }

        public override bool ShouldExecute()
        {
            if (Mob.AttackTarget != null)
            {
                return false;
            }
            else if (!Mob.PathNavigate.NoPath())
            {
                return false;
            }
            else
            {
                // The integer Range excludes its upper bound, so this is a 1 in 10 chance on each
                // call where the mob has no attack target and no path.
                if (Random.Range(0, 10) == 0)
                {
                    Vector3i block = new Vector3i(Mob.Position3I.X, Mob.Position3I.Y - 1, Mob.Position3I.Z);

                    var blockData = Mob.Map.GetBlockData(block);

                    // Stone counts only with metadata 0, while ids 4 and 98 count with any
                    // metadata.
                    if ((blockData.Id == 1 && blockData.Metadata == 0) || blockData.Id == 4 || blockData.Id == 98)
                    {
                        _isHide = true;
                        return true;
                    }
                }

                // After a failed roll or on a wrong block, the task falls back to ordinary
                // wandering. The flag is cleared so that StartExecuting and ContinueExecuting take
                // the wander branch.
                _isHide = false;
                return base.ShouldExecute();
            }
        }

        public override void StartExecuting()
        {
            if (_isHide == false)
            {
                base.StartExecuting();
            }
            else
            {
                Vector3i block = new Vector3i(Mob.Position3I.X, Mob.Position3I.Y - 1, Mob.Position3I.Z);

                var blockData = Mob.Map.GetBlockData(block);

                // The block under the mob is read again because it may no longer match when the
                // task starts. If it doesn't match, nothing changes and the mob stays in the
                // world.
                if ((blockData.Id == 1 && blockData.Metadata == 0) || blockData.Id == 4 || blockData.Id == 98)
                {
                    // The block below becomes id 97, with metadata 0, 1 or 2 taken from the
                    // dictionary. For example, cobblestone (id 4) gives metadata 1.
                    _blockProcessService.PutBlockData(97, _keyTextureMonsterEggBlock[blockData.Id], block, true, true);
                    _entityPhysicsService.RemoveEntity(Mob.Id, true);
                }
            }
        }
    }
}
