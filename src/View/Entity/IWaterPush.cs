/*
 * A releasable component that returns a Vector2 push from a min and max, the map, a Vector3i
 * position and a rotation.
 */
using Planet.Model.Map;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IWaterPush : Planet.Service.Singleplayer.Components.IComponent, IReleasable
    {
        Vector2 TryToPushByWater(int min, int max, IMap map, Vector3i position, float rotation);
    }
}
