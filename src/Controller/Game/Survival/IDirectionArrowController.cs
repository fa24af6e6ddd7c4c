/*
 * A view controller for a direction arrow: it takes an initial Vector3 rotation, then has its
 * target and the player's head transform updated.
 */
using Planet.Controller.Shared.Windows.DialogWindow;
using Uniject;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public interface IDirectionArrowController : IViewController
    {
        void SetInitialRotate(Vector3 rotation);
        void UpdateTarget();
        void UpdatePlayerTransform(ITransform head);
    }
}
