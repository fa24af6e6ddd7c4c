/*
 * Keeps a sky camera's rotation matched to a followed camera on every LateUpdate, and exposes the
 * camera's background color, field of view, clear mode and position. Rotation copying runs only
 * after SetActive(true) and while the component is enabled; Release stops it by unsubscribing and
 * destroying the object.
 */
using System;
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Tools
{
    public class SkyCameraController : Uniject.TestableComponent, ISkyCameraController
    {
        private readonly IUnityEventService _eventService;
        [Specify]
        private Camera _camera;
        private ITransform _followCameraTransform;
        private bool _isActive;

        public SkyCameraController([Resource("Prefabs/Environment/SkyCamera", ScenePath = "ActiveGameObject/Sky", DontCreateDuplicates = true)] TestableGameObject obj, IUnityEventService eventService)
            : base(obj)
        {
            _eventService = eventService;
            // The rotation is copied in LateUpdate, so it picks up the followed camera's rotation
            // after that frame's Update calls have run.
            _eventService.LateUpdate += EventServiceOnUpdate;
        }

        /*
        * -------------------------------------------------- Properties --------------------------------------------------
        */
        #region Properties

        public Color32 BackgroundColor
        {
            get { return _camera.backgroundColor; }
            set { _camera.backgroundColor = value; }
        }

        public Vector3 Position
        {
            get { return Obj.Transform.Position; }
        }
        #endregion

        /*
        * -------------------------------------------------- Methods --------------------------------------------------
        */
        #region Methods

        public void SetActive(bool state)
        {
            _isActive = state;
        }

        public void SetActiveSkybox(bool state)
        {
            // In skybox mode the camera clears to the skybox; otherwise it clears to
            // BackgroundColor.
            _camera.clearFlags = state ? CameraClearFlags.Skybox : CameraClearFlags.SolidColor;
        }

        public void SetFollowCamera(ITransform transform)
        {
            _followCameraTransform = transform;
        }

        private void EventServiceOnUpdate()
        {
            if (!_isActive || !Enabled)
                return;

            // SetFollowCamera must be called before activation. Only the rotation is copied; the
            // sky camera's position is left where it is.
            Obj.Transform.Rotation = _followCameraTransform.Rotation;
        }
        #endregion

        /*
        * -------------------------------------------------- IReleasable --------------------------------------------------
        */
        #region IReleasable
        public IList<IReleasable> Release()
        {
            Enabled = false;
            // The handler is removed from LateUpdate before the object is destroyed, so it is not
            // run against a destroyed object.
            _eventService.LateUpdate -= EventServiceOnUpdate;
            Obj.Destroy();
            return null;
        }

        public void SetFieldOfView(int value)
        {
            _camera.fieldOfView = value;
        }

        #endregion
    }
}
