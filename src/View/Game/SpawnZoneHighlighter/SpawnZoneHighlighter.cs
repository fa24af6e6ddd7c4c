/*
 * Outlines the map's spawn zone with four thin wall transforms and a particle transform placed
 * around the zone centre. UpdateAndShow reads the zone's centre and size from the map and
 * repositions the pieces only when either has changed. It then turns each wall on only where it
 * sits on a real edge of the spawn zone, and finally calls Show. Visibility depends on two flags:
 * IsDisplayed, set by Show and Hide, and IsEnabled, a master switch; the object is active only
 * when both are true.
 */
using Planet.Model.Map;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.SpawnZoneHighlighter
{
    public class SpawnZoneHighlighter : TestableComponent, ISpawnZoneHighlighter
    {
        [Specify("Left")] private Transform _left;
        [Specify("Right")] private Transform _right;
        [Specify("Forward")] private Transform _forward;
        [Specify("Back")] private Transform _back;
        [Specify("Particles")]private Transform _particles;

        private Vector2 _position;
        private Vector2i _scale;
        private bool _isEnabled = true;

        public bool IsDisplayed { get; private set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            // Turning IsEnabled back on restores whatever Show or Hide last requested, because
            // activity is the AND of both flags.
            set { _isEnabled = value; Obj.SetActive(_isEnabled && IsDisplayed); }
        }

        public SpawnZoneHighlighter([Resource("Prefabs/Map/SpawnZoneHighlighter", ScenePath = "")]TestableGameObject obj) : base(obj)
        {
        }

        public void UpdateAndShow(IMap map)
        {
            var spawnCenterAndSize = map.GetSpawnZoneCenterAndSize();
            var position = spawnCenterAndSize.First;
            var scale = spawnCenterAndSize.Second;
            // Skips all geometry work when the centre and size match the previous call; the wall
            // visibility checks below still run every time.
            if (_position != position || _scale != scale)
            {
                SLogger.Log(SLogger.LogComponents.Map, () => string.Format(
                    "SpawnZoneHighlighter - ShowAt() position: {0}; scale: {1}", position, scale));

                _position = position;
                _scale = scale;

                // Zone centre and size are multiplied by 16 to get local coordinates, for example
                // centre x = 2 with scale X = 4 puts the left wall at (2 - 2) * 16 = 0 and the
                // right wall at (2 + 2) * 16 = 64.
                _particles.localPosition = new Vector3(position.x * 16, 1, position.y * 16);

                // The offset is 0.05 on every axis; it is subtracted from the left and back walls
                // and added to the right and forward walls, nudging each opposite pair apart.
                Vector3 offset = Vector3.one * 0.001f*50;
                _left.localPosition = new Vector3((position.x - scale.X / 2f) * 16, 80, position.y * 16) - offset;
                _right.localPosition = new Vector3((position.x + scale.X / 2f) * 16, 80, position.y * 16) + offset;
                _forward.localPosition = new Vector3(position.x * 16, 80, (position.y + scale.Z / 2f) * 16 ) + offset;
                _back.localPosition = new Vector3(position.x * 16, 80, (position.y - scale.Z / 2f) * 16) - offset;

                // The zone's Z size goes into the particle transform's y slot.
                _particles.localScale = new Vector3(scale.X, scale.Z, 1f);

                // Each wall is 0.001 thick, 40 tall, and spans the matching zone side length times
                // 16.
                _left.localScale = new Vector3(0.001f, 40, scale.Z * 16);
                _right.localScale = new Vector3(0.001f, 40, scale.Z * 16);
                _forward.localScale = new Vector3(scale.X * 16, 40, 0.001f);
                _back.localScale = new Vector3(scale.X * 16, 40, 0.001f);
            }

            // For each wall, one chunk is sampled one unit outside it and one unit inside it; the
            // wall is shown only when the outside chunk is neither a stub nor a spawn chunk and
            // the inside chunk is a spawn chunk.
            IChunk chunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_left.localPosition + Vector3.left )));
            IChunk nebChunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_left.localPosition + Vector3.right)));
            _left.gameObject.SetActive(!chunk.IsStub && !chunk.IsSpawnChunk && nebChunk.IsSpawnChunk);

            chunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_right.localPosition + Vector3.right)));
            nebChunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_right.localPosition + Vector3.left)));
            _right.gameObject.SetActive(!chunk.IsStub && !chunk.IsSpawnChunk && nebChunk.IsSpawnChunk);

            chunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_forward.localPosition + Vector3.forward)));
            nebChunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_forward.localPosition + Vector3.back)));
            _forward.gameObject.SetActive(!chunk.IsStub && !chunk.IsSpawnChunk && nebChunk.IsSpawnChunk);

            chunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_back.localPosition + Vector3.back)));
            nebChunk = map.GetChunk(Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_back.localPosition + Vector3.forward)));
            _back.gameObject.SetActive(!chunk.IsStub && !chunk.IsSpawnChunk && nebChunk.IsSpawnChunk);

            // Show does nothing while IsEnabled is false.
            Show();
        }

        public void Show()
        {
            if (!IsEnabled) return;

            IsDisplayed = true;
            Obj.SetActive(IsDisplayed);
        }

        public void Hide()
        {
            IsDisplayed = false;
            // IsDisplayed is cleared even when disabled, so a later IsEnabled = true keeps the
            // object hidden.
            if (!IsEnabled) return;
            Obj.SetActive(IsDisplayed);
        }

        public void Destroy()
        {
            Obj.Destroy();
        }
    }
}
