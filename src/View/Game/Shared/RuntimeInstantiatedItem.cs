using System.Collections.Generic;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.Shared
{
    /// <summary>
    /// Base of the views made from a prefab at run time. Initialize hangs the object under its
    /// parent with a name; Release gives the object's parts that the caller must release too.
    /// </summary>
    public class RuntimeInstantiatedItem : TestableComponent, IRuntimeInstantiatedItem
    {
        public RuntimeInstantiatedItem(TestableGameObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Names the object, puts it under parent at the parent's origin, unrotated and at unit
        /// scale, and shows it (a pooled item is hidden while it waits in the pool).
        /// </summary>
        protected void Initialize(ITransform parent, string name)
        {
            Enabled = true;
            Obj.name = name;
            Obj.Transform.Parent = parent;
            Obj.Transform.LocalPosition = Vector3.zero;
            Obj.Transform.LocalRotation = Quaternion.identity;
            Obj.Transform.LocalScale = Vector3.one;
        }

        protected Vector3 GetLocalScale()
        {
            return Obj.Transform.LocalScale;
        }

        /// <summary>
        /// Scales the object evenly on all three axes.
        /// </summary>
        protected void SetLocalScale(float scale)
        {
            Obj.Transform.LocalScale = Vector3.one * scale;
        }

        /// <summary>
        /// Nothing more to release at this level; derived views detach their handlers first.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            return new List<IReleasable>();
        }
    }
}
