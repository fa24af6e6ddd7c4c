/*
 * Wraps one cloud's game object so callers can reach its mesh filter and renderer and move the
 * cloud within its parent's space. Translate shifts the local position by an offset, and Destroy
 * removes the object.
 */
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment
{
    /// <summary>
    /// One cloud of the sky, its mesh built from a cloud texture.
    /// </summary>
    public class CloudGameObject : TestableComponent, ICloudGameObject
    {
        /// <summary>
        /// Never assigned in this class's code and marked only with Specify, so both getters return
        /// whatever was set from outside.
        /// </summary>
        [Specify]
        private MeshFilter _meshFilter;

        [Specify]
        private MeshRenderer _renderer;

        public CloudGameObject([Resource("Prefabs/Environment/Cloud", ScenePath = "ActiveGameObject/Sky")] TestableGameObject obj)
            : base(obj)
        {
        }

        public MeshFilter MeshFilter
        {
            get { return _meshFilter; }
        }

        public MeshRenderer Renderer
        {
            get { return _renderer; }
        }

        public Vector3 LocalPosition
        {
            get { return Obj.Transform.LocalPosition; }
            set { Obj.Transform.LocalPosition = value; }
        }

        public void Destroy()
        {
            Obj.Destroy();
        }

        public void Translate(float x, float y, float z)
        {
            // The offset is added to the local position, so the move is relative to the parent.
            // For example, Translate(1, 0, 0) from (5, 2, 0) gives (6, 2, 0).
            Obj.Transform.LocalPosition += new Vector3(x, y, z);
        }
    }
}
