/*
 * When a block is removed, walks up the column above it and turns each block in an unbroken run of
 * sand or gravel into a falling block entity through the physics service, stopping at the first
 * block of any other kind.
 */
using System.Collections.Generic;
using Planet.Controller.Environment;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerFallingBlocksService : ISingleplayerFallingBlocksService
    {
        private readonly HashSet<int> _fallingBlocks = new HashSet<int> {BlockFactory.SandId, BlockFactory.GravelId};
        private IMap _map;
        private IEntityPhysicsService _entityPhysicsService;

        public SingleplayerFallingBlocksService(IMap map, IEntityPhysicsService entityPhysicsService)
        {
            _map = map;
            _entityPhysicsService = entityPhysicsService;
        }

        public IList<Uniject.Interface.IReleasable> Release()
        {
            // Clears both references and returns an empty list.
            _map = null;
            _entityPhysicsService = null;
            return new List<Uniject.Interface.IReleasable>();
        }

        public void CheckRemovedBlock(Vector3i position)
        {
            var fallingPosition = position + Vector3i.Up;
            var item = _map.GetBlockData(fallingPosition);

            int ticks = 0;
            while (_fallingBlocks.Contains(item.Id))
            {
                ticks++;
                // Each entity is centred in x and z, and each block higher up waits 4 more
                // updates: the first waits 4 and the second 8, so the column falls from the bottom
                // first.
                _entityPhysicsService.CreateFallingBlock((Vector3) fallingPosition + new Vector3(0.5f, 0, 0.5f), new ItemKey(item.Id, item.Metadata), ticks * 4);
                fallingPosition += Vector3i.Up;
                item = _map.GetBlockData(fallingPosition);
            }
        }
    }
}
