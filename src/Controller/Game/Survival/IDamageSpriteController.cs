/*
 * Takes the player's position and facing angle plus an enemy position, for one damage sprite.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public interface IDamageSpriteController : IReleasable
    {
        void Show(Vector3 playerPos, float playerDir, Vector3 enemyPos);
    }
}
