/*
 * Shows a block cursor with either a plain material or a break material animated through the atlas
 * tiles break_0 to break_9. A System.Timers timer advances the frame on a worker thread, so each
 * texture offset is handed to the main thread through the thread controller. Show starts the
 * animation from the first tile, and the last tile is held until Hide stops the timer and resets
 * the frame index.
 */
using System.Collections.Generic;
using System.Timers;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Atlas;
using Planet.Tools.Extensions;
using Uniject;
using Uniject.Extensions;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game
{
    public class CubeCursor : TestableComponent, ICubeCursor
    {
        private const int SpriteCount = 10;

        [Specify] private MeshRenderer _meshRenderer;

        private readonly IAtlasResources _atlasResources;
        private readonly Timer _timer = new Timer();

        private readonly Material _breakCursorMaterial;
        private readonly Material _cubeCursorMaterial;
        private readonly IThreadController _threadController;

        private int _x;
        private const int MinBreakTextureIndex = 0;
        private const int MaxBreakTextureIndex = 9;

        public CubeCursor(
            [Resource("Prefabs/Map/CubeCursor")] TestableGameObject obj,
            [Resource("Materials/Cursor/BreakCursor")] Material
                breakCursorMaterial,
            [Resource("Materials/Cursor/CubeCursor")] Material
                cubeCursorMaterial,
            IAtlasResources atlasResources,
            IThreadController threadController)
            : base(obj)
        {
            _atlasResources = atlasResources;
            _threadController = threadController;

            _breakCursorMaterial = breakCursorMaterial;
            var textureRectangle = _atlasResources.GetBlockTextureRect("break_" + MinBreakTextureIndex);
            // Each frame is one atlas tile, so the texture is scaled to the first tile's size and
            // later frames only move the offset.
            _breakCursorMaterial.mainTextureScale = textureRectangle.size;

            _cubeCursorMaterial = cubeCursorMaterial;

            _timer.Elapsed += TimerElapsed;
        }

        public void Hide()
        {
            Enabled = false;
            Stop();
            _x = MinBreakTextureIndex;
        }

        public void Show(bool @break, float breakTime)
        {
            Enabled = true;
            if (@break)
            {
                Stop();
                _x = MinBreakTextureIndex;

                _meshRenderer.sharedMaterial = _breakCursorMaterial;
                // Shows tile 0 now and leaves _x at 1 for the first timer tick.
                Rect textureRectangle = _atlasResources.GetBlockTextureRect("break_" + _x++);
                _meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(
                    textureRectangle.xMin,
                    textureRectangle.yMin);

                // breakTime is spread over the ten tiles; e.g. 1.5 seconds gives a 150 ms
                // interval. It must be positive, since Timer rejects an interval of zero or less.
                Start(breakTime / SpriteCount);
            }
            else
            {
                _meshRenderer.sharedMaterial = _cubeCursorMaterial;
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            Rect textureRect = _atlasResources.GetBlockTextureRect("break_" + 
                                                                   MathU.Clamp(_x++, MinBreakTextureIndex, MaxBreakTextureIndex));
            // Caps the index at 9, so once the last tile is reached every later tick reuses it;
            // e.g. _x 9 shows tile 9 and stays 9.
            _x = MathU.Min(_x, MaxBreakTextureIndex);
            
            _threadController.AddTaskToMainThread(() =>
            {
                _meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(
                    textureRect.xMin,
                    textureRect.yMin);
            });
        }

        private void Start(float time)
        {
            _timer.Interval = time * 1000;
            _timer.Start();
        }

        private void Stop()
        {
            _timer.Stop();
        }

        public override void OnDestroy()
        {
            Stop();
            base.OnDestroy();
        }

        public IList<IReleasable> Release()
        {
            // Destroys the cursor object itself and returns null, since there is nothing more for
            // the caller to release.
            Obj.Destroy();
            return null;
        }
    }
}
