/*
 * Takes one callback that receives chunk coordinates, set through SetCallback.
 */
using Planet.Tools.Map;
using System;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.UpdateBlockService
{
    public interface IUpdateBlockService : IReleasable
    {
        void SetCallback(Action<Vector2i> callback);
    }
}
