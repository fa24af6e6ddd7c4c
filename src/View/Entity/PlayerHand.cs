/*
 * View over the held-item object, bound by its constructor attribute to the Prefabs/ItemGO
 * resource and the UI Root scene path. It exposes the item's animation, animation event handler,
 * transform, model mesh parts, camera and tool end point. Release destroys the object.
 */
using System.Collections.Generic;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public class PlayerHand : TestableComponent, IPlayerHand
    {
        [Specify("ItemGO")] private Animation _animation;
        [Specify("ItemGO")] private AnimationEventHandler _animationEventHandler;
        [Specify("ItemGO")] private Transform _itemGameObjectTransform;
        [Specify("ItemGO/Model")] private MeshFilter _modelFilter;
        [Specify("ItemGO/Model")] private GameObject _modelGameObject;
        [Specify("ItemGO/Model")] private MeshRenderer _modelRenderer;
        [Specify] private Camera _camera;
        /// <summary>
        /// The tool end point is a child of the item model, so it moves with the mesh as the item
        /// animates.
        /// </summary>
        [Specify("ItemGO/Model/ToolEndPoint")] private Transform _toolEndPoint;
        public PlayerHand([Resource("Prefabs/ItemGO", ScenePath = "UI Root")] TestableGameObject obj) : base(obj)
        {
        }

        public Animation Animation
        {
            get { return _animation; }
        }

        public AnimationEventHandler AnimationEventHandler
        {
            get { return _animationEventHandler; }
        }

        public Transform ItemGameObjectTransform
        {
            get { return _itemGameObjectTransform; }
        }

        public MeshFilter ModelFilter
        {
            get { return _modelFilter; }
        }

        public GameObject ModelGameObject
        {
            get { return _modelGameObject; }
        }

        public MeshRenderer ModelRenderer
        {
            get { return _modelRenderer; }
        }

        public Camera Camera
        {
            get { return _camera; }
        }

        public Transform ToolEndPoint
        {
            get { return _toolEndPoint; }
        }

        /// <summary>
        /// Returns null rather than an empty list, unlike PlayerBody.Release, so callers must check
        /// the result before iterating.
        /// </summary>
        public IList<IReleasable> Release()
        {
            Obj.Destroy();
            return null;
        }
    }
}
