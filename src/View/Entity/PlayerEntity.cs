/*
 * Player entity view built from the player prefab. It exposes the head, camera, camera tweens,
 * particle systems and tool end point found under the Head child. Movement and NextPosition pass
 * straight through to the player model. It raises its Destroy event from OnDestroy and forwards
 * status effects to the nausea effect view.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Model.StatusEffects;
using Planet.View.Game.Survival;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public class PlayerEntity : EntityView, IPlayerEntity
    {
        [Specify("Head")] private AudioListener _audioListener;

        [Specify("Head/Camera/Main Camera/BubblesParticle")]
        private ParticleSystem _bubblesParticle;

        [Specify("Head/Camera/Main Camera/BurningParticle")]
        private ParticleSystem _burningParticle;

        [Specify("Head/Camera/Main Camera")] private Camera _camera;

        [Specify("Head/Camera")] private GameObject _cameraObj;

        [Specify("Head")] private GameObject _head;

        [Specify("Head/Camera/Main Camera/StatusEffect")]
        private ParticleSystem _statusEffect;

        [Specify("Head/Camera/Main Camera")] private TweenPosition _tweenPositionCamera;

        [Specify("Head/Camera/Main Camera")] private TweenRotation _tweenRotationCamera;

        [Specify("Head/Camera/Main Camera/ToolEndPoint")] private Transform _toolEndPoint;

        private INauseaStatusEffectView _nauseaStatusEffectView;

        private Model.Entity.IPlayer _player;

        public PlayerEntity([Resource("Prefabs/Entity/Player")] TestableGameObject obj, Model.Entity.IPlayer player, IUnityEventService eventService,
            INauseaStatusEffectView nauseaStatusEffectView) : base(obj, player, eventService)
        {
            _player = player;
            _nauseaStatusEffectView = nauseaStatusEffectView;
        }

        /// <summary>
        /// Keeps no state of its own: reads and writes go to the model's NextPosition. After
        /// Release nulls _player, both throw a NullReferenceException.
        /// </summary>
        public override Vector3 NextPosition
        {
            get { return _player.NextPosition; }
            set { _player.NextPosition = value; }
        }

        /// <summary>
        /// Raised from OnDestroy, not from Release.
        /// </summary>
        public event Action Destroy;

        public override IList<IReleasable> Release()
        {
            // Clearing Destroy first means a later OnDestroy raises nothing to the old
            // subscribers.
            Destroy = null;
            Obj.Destroy();
            // Dropping these references also makes MoveEntity and UpdateNauseaEffect throw if they
            // are called after Release.
            _nauseaStatusEffectView = null;
            _player = null;
            return base.Release();
        }

        public AudioListener AudioListener
        {
            get { return _audioListener; }
        }

        public ParticleSystem BubblesParticle
        {
            get { return _bubblesParticle; }
        }

        public ParticleSystem BurningParticle
        {
            get { return _burningParticle; }
        }

        public Camera Camera
        {
            get { return _camera; }
        }

        public GameObject CameraObj
        {
            get { return _cameraObj; }
        }

        public GameObject Head
        {
            get { return _head; }
        }

        public ParticleSystem StatusEffect
        {
            get { return _statusEffect; }
        }

        public TweenPosition TweenPositionCamera
        {
            get { return _tweenPositionCamera; }
        }

        public TweenRotation TweenRotationCamera
        {
            get { return _tweenRotationCamera; }
        }

        public Transform ToolEndPoint
        {
            get { return _toolEndPoint; }
        }

        /// <summary>
        /// Passes the three motion components unchanged to the player model.
        /// </summary>
        public void MoveEntity(float motionX, float motionY, float motionZ)
        {
            _player.MoveEntity(motionX, motionY, motionZ);
        }

        public void UpdateNauseaEffect(StatusEffect statusEffect)
        {
            _nauseaStatusEffectView.Update(statusEffect);
        }

        public override void OnDestroy()
        {
            // Copies the delegate before the null check, so a subscriber leaving between the check
            // and the call can't cause a null invoke. Subscribers run before the base teardown.
            var destroy = Destroy;
            if (destroy != null) destroy();
            base.OnDestroy();
        }
    }
}
