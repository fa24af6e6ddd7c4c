/*
 * Exposes the sun's single game object for placement in the sky's local space. Callers set its
 * scale and position, turn it with LookAt, switch it on or off and tint it through SetColor.
 * Release hands back nothing further to release.
 */
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Environment
{
    /// <summary>
    /// The sun's quad in the sky.
    /// </summary>
    public class SunGameObject : TestableComponent, ISunGameObject
    {
        [Specify]
        private MeshRenderer _meshRenderer;

        public SunGameObject([Resource("Prefabs/Environment/Sun", ScenePath = "ActiveGameObject/Sky", DontCreateDuplicates = true)] TestableGameObject obj)
            : base(obj)
        {
        }

        public Vector3 LocalScale
        {
            get { return Obj.Transform.LocalScale; }
            set { Obj.Transform.LocalScale = value; }
        }

        public MeshRenderer MeshRenderer
        {
            get { return _meshRenderer; }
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

        /// <summary>
        /// Colour32 converts to Color by dividing each channel by 255, so 255 becomes 1. Reading
        /// renderer.material gives this renderer its own material instance, so the tint does not
        /// reach other objects sharing the material.
        /// </summary>
        public void SetColor(Color32 color)
        {
            _meshRenderer.material.color = color;
        }

        public void LookAt(Vector3 vector)
        {
            // Only the orientation changes; position and scale stay as set through the properties.
            Obj.Transform.LookAt(vector);
        }

        public IList<IReleasable> Release()
        {
            // A new empty list on each call, so the caller has nothing more to release for the
            // sun.
            return new List<IReleasable>();
        }
    }
}
