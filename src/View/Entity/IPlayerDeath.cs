/*
 * Contract for the player death sequence. Init receives a camera transform and the player body,
 * and StartDieAnimation takes the killer's position. Light colour, armor and skin can each be
 * changed along the way.
 */
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using Uniject;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerDeath
    {
        Vector3i KillerPosition { get; set; }

        void Init(ITransform camera, IPlayerBody playerBody);

        void Reset();

        void ChangeLightLevel(Color color);

        void ChangeArmor(ItemStack[] armors);

        void StartDieAnimation(Vector3i killerPosition);

        void SetDeadPlayerModelSkin(Texture texture);

        void StopDieAnimation();
    }
}
