/*
 * Entity component exposing a cactus-contact flag and the cactus position, refreshed through a
 * per-tick update.
 */
using Planet.Service.Singleplayer.Components;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ICactusCollision : IEntityComponent
    {
        bool IsTouchCactus { get; }
        Vector3 CactusPosition { get; }

        void UpdateTick();
    }
}
