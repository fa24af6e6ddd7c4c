/*
 * Wraps a direction-arrow view. The constructor ties the view to the player controller's body
 * transform, and UpdatePlayerTransform can later swap in another transform such as a head.
 * Rotation and target updates are forwarded unchanged.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.View.Game.Survival;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.Survival
{
    public class DirectionArrowController : ViewController, IDirectionArrowController
    {
        private readonly IDirectionArrowView _view;

        public DirectionArrowController(IDirectionArrowView view, IPlayerController playerController)
            :base(view)
        {
            _view = view;
            _view.SetPlayerTransform(playerController.Body);
        }

        public void UpdatePlayerTransform(ITransform head)
        {
            _view.SetPlayerTransform(head);
        }

        public void SetInitialRotate(Vector3 rotation)
        {
            _view.SetRotation(rotation);
        }

        public void UpdateTarget()
        {
            _view.UpdateTarget();
        }

        public override IList<IReleasable> Release()
        {
            // The base release list is extended with the view, so the view is released together
            // with the base's items.
            var processList = base.Release();
            processList.Add(_view);
            return processList;
        }
    }
}
