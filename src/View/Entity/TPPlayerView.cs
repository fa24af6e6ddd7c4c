/*
 * Builds the third-person player view around one player body that it shares with the camera view
 * and the animation view. The constructor parents that body under the entity's game object and
 * hands it to both views. Dying starts the death sequence with the camera and that body, and
 * Release adds the body to the list the base returns.
 */
using Planet.Enums.View;
using Planet.Model.Entity;
using Planet.Tools.Extensions;
using UnityEngine;
using UnityCollider = UnityEngine.Collider;
using UnityTransform = UnityEngine.Transform;
using UnityTime = UnityEngine.Time;
using UnityVector3 = UnityEngine.Vector3;
using Uniject;
using Uniject.Impl;
using System.Collections.Generic;

namespace Planet.View.Entity
{
    public class TPPlayerView : PlayerView
    {
		private readonly IPlayerBody _playerBody;

		public TPPlayerView(IPlayer player, IPlayerEntity playerEntity, IPlayerMove playerMove, IUnityEventService unityEventService, IGenericFactory<IPlayerDeath> playerDeathFactory, IPlayerCameraView cameraView, IAnimationView animationView, IPlayerBody playerBody) : base(player, playerEntity, playerMove, unityEventService, playerDeathFactory)
		{
			this._playerBody = playerBody;
			this._playerBody.SetParentTransform(playerEntity.Obj.Transform.Transform.gameObject);
			this.PlayerCameraView = cameraView;
			this.PlayerCameraView.SetPlayerBody(this._playerBody);
			this.PlayerRendererView = animationView;
			this.PlayerRendererView.SetPlayerBody(this._playerBody);
			// The view's Body becomes the model's transform, not the entity's.
			this.Body = this._playerBody.Obj.Transform;
		}

		public override void StartDieAnimation()
		{
			base.StartDieAnimation();
			// The death handler is initialised only after the base call, then played from the
			// killer's position.
			this.PlayerDeath.Init(this.Camera, this._playerBody);
			this.PlayerDeath.StartDieAnimation(this.KillerPosition);
		}

		public override void SetPlayerModelSkin(Texture texture)
		{
			this._playerBody.SetPlayerModelSkin(texture);
		}

		public override IList<Uniject.Interface.IReleasable> Release()
		{
			var base_release = base.Release();
			base_release.Add(_playerBody);
			return base_release;
		}
    }
}
