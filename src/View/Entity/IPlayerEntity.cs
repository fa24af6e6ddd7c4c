/*
 * Player entity view exposing its audio listener, camera objects, head, particle effects and
 * camera tweens, with calls for motion and the nausea effect.
 */
using System;
using Planet.Model.StatusEffects;
using Uniject;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerEntity : IEntityView
    {
        event Action Destroy;

        AudioListener AudioListener { get; }
        ParticleSystem BubblesParticle { get; }

        ParticleSystem BurningParticle { get; }

        /// <summary>
        /// This is a UnityEngine.Camera, while IPlayerView.Camera is an ITransform.
        /// </summary>
        Camera Camera { get; }

        GameObject CameraObj { get; }

        GameObject Head { get; }

        ParticleSystem StatusEffect { get; }

        TweenPosition TweenPositionCamera { get; }

        TweenRotation TweenRotationCamera { get; }

        Transform ToolEndPoint { get; }

        /// <summary>
        /// The signature matches the Action&lt;float, float, float&gt; of IPlayerMove.MoveEntity,
        /// so this method can be subscribed to that event directly as a method group.
        /// </summary>
        void MoveEntity(float motionX, float motionY, float motionZ);

        void UpdateNauseaEffect(StatusEffect statusEffect);
    }
}
