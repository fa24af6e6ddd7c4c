/*
 * Releasable button for one map chunk. It is initialized under a container with a Vector2i chunk
 * position, a screen position and a size. It holds a settable rent status and a selection flag; a
 * click passes the button itself, and a long press passes only the chunk position.
 */
using System;
using Planet.Enums.View;
using Planet.Tools.Map;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.View.RentChunkView
{
    public interface IChunkButton : IRuntimeInstantiatedItem, IReleasable, ITestableComponent
    {
        event Action<IChunkButton> Clicked;
        event Action<Vector2i> LongPressed;

        ChunkRentStatus Rentability { get; set; }
        bool Selected { get; set; }

        void Initialize(ITransform buttonsContainer, Vector2i chunkPosition, Vector3 screeenPosition, float size);
    }
}
