using System;
using System.Collections.Generic;
using Planet.View.Entity;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.PlayerIcon
{
    /// <summary>
    /// Interface picture of a player: a player body hung under the icon on the icon's layer, so
    /// the interface camera draws it. A tap on the icon raises Clicked.
    /// </summary>
    public class PlayerIcon : RuntimeInstantiatedItem, IPlayerIcon
    {
        [Specify]
        private UIWidget _widget;

        public PlayerIcon(TestableGameObject obj, IPlayerBody playerBody) : base(obj)
        {
            PlayerBody = playerBody;
            PlayerBody.Obj.Transform.Parent = Obj.Transform;
            PlayerBody.Obj.Transform.LocalPosition = Vector3.zero;
            PlayerBody.Obj.Transform.LocalRotation = Quaternion.identity;
            PlayerBody.SetLayer(Obj.layer);

            UIEventListener.Get(_widget.gameObject).onClick += go => OnClicked();
        }

        public event Action Clicked;

        /// <summary>
        /// A blackened icon shows the player as a dark silhouette.
        /// </summary>
        public bool Blackened
        {
            set { SetColor(value ? new Color(0f, 0f, 0f, 1f) : Color.white); }
        }

        protected IPlayerBody PlayerBody { get; private set; }

        public void EnablePlayerRenderer(bool state)
        {
            PlayerBody.BodyRenderer.enabled = state;
        }

        public void Initialize(Texture texture)
        {
            SetSkin(texture);
            PlayerBody.PlayerModel.transform.localRotation = Quaternion.identity;
            PlayerBody.SetLayer(Obj.layer);
        }

        /// <summary>
        /// Turns the player about the vertical axis by angle degrees.
        /// </summary>
        public void Rotate(float angle)
        {
            PlayerBody.PlayerModel.transform.Rotate(new Vector3(0f, angle, 0f));
        }

        public void SetAnimationState(bool state)
        {
            PlayerBody.Animator.enabled = state;
        }

        public void SetColor(Color color)
        {
            PlayerBody.BodyRenderer.material.color = color;
        }

        public void SetSkin(Texture texture)
        {
            PlayerBody.SetPlayerModelSkin(texture);
        }

        public void OnGetFromPool()
        {
            Enabled = true;
        }

        public void OnPutToPool()
        {
            Clicked = null;
            SetAnimationState(false);
            Enabled = false;
        }

        /// <summary>
        /// The player body goes back with the icon.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            IList<IReleasable> releasable = base.Release();
            Clicked = null;
            releasable.Add(PlayerBody);
            return releasable;
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked();
            }
        }
    }
}
