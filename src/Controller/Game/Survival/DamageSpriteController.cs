/*
 * Passes damage-indicator requests straight to its view with the player's position and facing and
 * the enemy's position, and keeps no other state. Release returns the view in a new list for the
 * caller to release.
 */
using System.Collections.Generic;
using Planet.View.Game.Survival;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public class DamageSpriteController : IDamageSpriteController
    {
        private readonly IDamageSpriteView _damageSpriteView;

        public DamageSpriteController(IDamageSpriteView damageSpriteView)
        {
            _damageSpriteView = damageSpriteView;
        }

        public void Show(Vector3 playerPos, float playerDir, Vector3 enemyPos)
        {
            _damageSpriteView.Show(playerPos, playerDir, enemyPos);
        }

        public IList<IReleasable> Release()
        {
            return new List<IReleasable>
            {
                _damageSpriteView
            };
        }
    }
}
