/*
 * Shows a background for one block face, given as a screen Rect, and hides it on request.
 */
using Planet.Model.Map.Block;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public interface IBackgroundBlockController : IReleasable
    {
        void Show(Rect blockFace);
        void Hide();
    }
}
