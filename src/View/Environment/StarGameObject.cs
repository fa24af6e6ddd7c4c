/*
 * Wraps one star's game object and gives callers its mesh filter, its transform and its local
 * scale. Destroy removes that object alone.
 */
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment
{
    /// <summary>
    /// One star of the night sky; a new one is made for each star.
    /// </summary>
    public class StarGameObject : TestableComponent, IStarGameObject
    {
        [Specify]
        private MeshFilter _meshFilter;

        public StarGameObject([Resource("Prefabs/Environment/Star", ScenePath = "ActiveGameObject/Sky")] TestableGameObject obj)
            : base(obj)
        {
        }

        public MeshFilter MeshFilter
        {
            get { return _meshFilter; }
        }

        /// <summary>
        /// Returns the object's own transform rather than a copy of its values, so changes made
        /// through it move the star directly.
        /// </summary>
        public ITransform Transform
        {
            get { return Obj.Transform; }
        }

        public Vector3 LocalScale
        {
            get { return Obj.Transform.LocalScale; }
            set { Obj.Transform.LocalScale = value; }
        }

        public void Destroy()
        {
            // After this call the wrapper's object is gone, so later access through this instance
            // is not expected.
            Obj.Destroy();
        }
    }
}
