/*
 * Base for pooled particle effects, where each subclass names its ParticleType. Taking an effect
 * from the pool enables its object; returning it clears and stops every child particle system and
 * then disables the object. Both pool hooks do nothing once the Unity object has been destroyed.
 */
using Planet.Enums;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Particle
{
    public abstract class Particle : RuntimeInstantiatedItem, IParticle
    {
        [Specify]
        private ParticleSystem[] _particleSystems;

        protected Particle(TestableGameObject obj)
            : base(obj)
        {
        }

        public abstract ParticleType ParticleType { get; }

        public ParticleSystem[] ParticleSystems
        {
            get { return _particleSystems; }
        }

        public Vector3 Position
        {
            get { return Obj.Transform.Position; }
            set { Obj.Transform.Position = value; }
        }

        public int Rotation
        {
            // Applies only a yaw, in degrees, around the vertical axis; the property has no
            // getter.
            set { Obj.Transform.Rotation = Quaternion.Euler(0, value, 0); }
        }

        public bool IsDestroyed
        {
            get { return Obj.destroyed; }
        }

        public void OnGetFromPool()
        {
            if (IsDestroyed)
                return;
            Enabled = true;
        }

        public void OnPutToPool()
        {
            if (IsDestroyed)
                return;
            // Clear empties the particles already emitted and Stop halts emission, so a reused
            // effect starts with nothing left over.
            for (var i = 0; i < _particleSystems.Length; i++)
            {
                _particleSystems[i].Clear();
                _particleSystems[i].Stop();
            }
            Enabled = false;
        }
    }
}
