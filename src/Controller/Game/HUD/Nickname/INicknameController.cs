/*
 * Declares a releasable controller whose only call hands it a list of enemy views as targets.
 */
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;
using Planet.View.Entity;

namespace Planet.Controller.Game.HUD.Nickname
{
    public interface INicknameController : IReleasable
    {
        void UpdateTargets(List<IEnemyView> targets);
    }

}
