/*
 * Exposes the moon's single game object so callers can place it in the sky's local space. Callers
 * set its scale and position, turn it with LookAt and switch it on or off with SetActive. The mesh
 * renderer is handed out as it stands.
 */
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Environment
{
    /// <summary>
    /// The moon's quad in the sky.
    /// </summary>
    public class MoonGameObject : TestableComponent, IMoonGameObject
    {
        /// <summary>
        /// Never assigned in this class's code and marked only with Specify; MeshRenderer returns
        /// whatever was set from outside.
        /// </summary>
        [Specify]
        private MeshRenderer _meshRenderer;

        public MoonGameObject([Resource("Prefabs/Environment/Moon", ScenePath = "ActiveGameObject/Sky", DontCreateDuplicates = true)] TestableGameObject obj)
            : base(obj)
        {
        }

        public MeshRenderer MeshRenderer
        {
            get { return _meshRenderer; }
        }

        public Vector3 LocalScale
        {
            get { return Obj.Transform.LocalScale; }
            set { Obj.Transform.LocalScale = value; }
        }

        public Vector3 LocalPosition
        {
            get { return Obj.Transform.LocalPosition; }
            set { Obj.Transform.LocalPosition = value; }
        }

        public void SetActive(bool value)
        {
            Obj.SetActive(value);
        }

        public void LookAt(Vector3 vector)
        {
            // Only the orientation changes; position and scale stay as set through the properties.
            Obj.Transform.LookAt(vector);
        }

        public IList<IReleasable> Release()
        {
            // A new empty list on each call, so the moon gives back nothing more for the caller to
            // release.
            return new List<IReleasable>();
        }
    }
}
