/*
 * Shows a starfield that fades in at dusk, stays on through the night, fades out before dawn and
 * is hidden by day, following the game clock. At construction CreateStars builds the stars as
 * separate randomly placed objects, bakes them into one combined mesh and destroys the pieces, so
 * the sky draws through a single renderer. Update runs a four-state machine over the static
 * periods. Appear, Show and Disappear set the alpha of the stars material and rotate the whole
 * field with the clock. SetStartState chooses the state that matches the current time at
 * construction and on each re-enable.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Planet.Enums.Environment;
using Planet.Model.Environment;
using Planet.Scripts.Controller;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet.Controller.Environment
{
    public class StarsController : Uniject.TestableComponent, IStarsController
    {
        /// <summary>
        /// The periods follow one another through the day: day from 5:00 to 19:00, fade-in to
        /// 20:00, night to 4:00, fade-out to 5:00. The stars therefore start fading in half an hour
        /// before the moon does.
        /// </summary>
        private static readonly TimeDatePeriod DayTimePeriod = new TimeDatePeriod(new TimeDate(5, 0, 0), new TimeDate(19, 0, 0), Loop: true);
        private static readonly TimeDatePeriod NightTimePeriod = new TimeDatePeriod(new TimeDate(20, 0, 0), new TimeDate(4, 0, 0), Loop: true);
        private static readonly TimeDatePeriod StarsAppearsTimePeriod = new TimeDatePeriod(new TimeDate(19, 0, 0), new TimeDate(20, 0, 0), Loop: true);
        private static readonly TimeDatePeriod StarsDisappearsTimePeriod = new TimeDatePeriod(new TimeDate(4, 0, 0), new TimeDate(5, 0, 0), Loop: true);
        [Specify("Stars")]
        private readonly GameObject _gameObject;
        [NotNull]
        private readonly IEnvironmentGameObjectFactory _environmentGameObjectFactory;
        [Specify("Stars/Stars")]
        private readonly MeshFilter _meshFilter;
        [Specify("Stars/Stars")]
        private readonly MeshRenderer _meshRenderer;
        /// <summary>
        /// Material taken from the stars renderer at construction; only its alpha is changed, by
        /// Appear, Show and Disappear.
        /// </summary>
        [NotNull]
        private readonly Material _starsMaterial;
        [NotNull]
        private readonly IToolsService _toolsService;
        private MoonStarsState _currentStarsState;
        /// <summary>
        /// Number of stars built and merged into the combined mesh.
        /// </summary>
        private const int StarsCount = 100;
        /// <summary>
        /// Radius of the sphere on which CreateStars places the stars.
        /// </summary>
        private const int StarsRadius = 77;
        private bool _enabled;

        public StarsController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", DontCreateDuplicates = true)] TestableGameObject obj, IToolsService toolsService,
            IEnvironmentGameObjectFactory environmentGameObjectFactory)
            : base(obj)
        {
            _toolsService = toolsService;
            _environmentGameObjectFactory = environmentGameObjectFactory;
            _starsMaterial = _meshRenderer.material;

            // The state is chosen before the mesh is built, and RotateStars then aligns the field
            // with the current time so it does not start at zero rotation.
            SetStartState();
            CreateStars();
            RotateStars(_toolsService.TimeController.Now);
        }
        
        /*
        * -------------------------------------------------- IReleasable --------------------------------------------------
        */
        #region IReleasable
        public IList<IReleasable> Release()
        {
            // Destroys the stars object itself and returns nothing further for the caller to
            // release.
            Object.Destroy(_gameObject);
            return null;
        }
        #endregion
        
        /*
        * -------------------------------------------------- PublicMethods --------------------------------------------------
        */
        #region PublicMethods
        public void SetActive(bool state)
        {
            _enabled = state;
            _meshRenderer.enabled = state;
            if (state)
                SetStartState();
        }

        public void SetVisible(bool value)
        {
            // Toggles the whole stars object; SetActive, by contrast, only toggles the renderer
            // and the Update state machine.
            _gameObject.SetActive(value);
        }

        public void Update()
        {
            if (!_enabled)
                return;

            TimeDate now = _toolsService.TimeController.Now;

            // A transition happens only when the current period ends; unlike the moon, ChangeState
            // draws the Appear and Disappear states straight away.
            switch (_currentStarsState)
            {
                case MoonStarsState.WaitDay:
                    if (!DayTimePeriod.Contains(now))
                        ChangeState(MoonStarsState.Appear);
                    break;
                case MoonStarsState.Appear:
                    if (StarsAppearsTimePeriod.Contains(now))
                        Appear(now);
                    else
                        ChangeState(MoonStarsState.Show);
                    break;
                case MoonStarsState.Show:
                    if (NightTimePeriod.Contains(now))
                        Show(now);
                    else
                        ChangeState(MoonStarsState.Disappear);
                    break;
                case MoonStarsState.Disappear:
                    if (StarsDisappearsTimePeriod.Contains(now))
                        Disappear(now);
                    else
                        ChangeState(MoonStarsState.WaitDay);
                    break;
            }
        }
        #endregion
        
        /*
        * -------------------------------------------------- Methods --------------------------------------------------
        */
        #region Methods
        private void Appear(TimeDate time)
        {
            Color curColor = _starsMaterial.color;
            curColor.a = StarsAppearsTimePeriod.InverseLerp(time);
            _starsMaterial.color = curColor;
            RotateStars(time);
        }

        private void ChangeState(MoonStarsState nextState)
        {
            ITimeControllerManager timeController = _toolsService.TimeController;

            switch (nextState)
            {
                case MoonStarsState.WaitDay:
                    _meshRenderer.enabled = false;
                    break;

                case MoonStarsState.Appear:
                    // Alpha is set before the renderer is enabled, so the first visible frame
                    // already has the faded-in value rather than any alpha left over from before.
                    Appear(timeController.Now);
                    _meshRenderer.enabled = true;
                    break;

                case MoonStarsState.Show:
                    _meshRenderer.enabled = true;
                    break;

                case MoonStarsState.Disappear:
                    Disappear(timeController.Now);
                    _meshRenderer.enabled = true;
                    break;
            }

            _currentStarsState = nextState;
        }
        
        private void CreateStars()
        {
            // System.Random is seeded from Unity's random generator, so the layout varies from run
            // to run, but all star values in one build come from a single sequence.
            var random = new System.Random(UnityEngine.Random.Range(0, 10000));
            IStarGameObject[] gameObjects = new IStarGameObject[StarsCount];
            for (int i = 0; i < StarsCount; i++)
            {
                // Spherical coordinates in whole degrees: angleY runs from 0 to 199 and is
                // measured from the z axis, and angleX runs from 0 to 179. With y =
                // 77·sin(angleY)·sin(angleX), y is negative only when angleY is past 180.
                float angleY = random.Next(0, 200) * Mathf.Deg2Rad;
                float angleX = random.Next(0, 180) * Mathf.Deg2Rad;
                float x = StarsRadius * MathU.Sin(angleY) * MathU.Cos(angleX);
                float y = StarsRadius * MathU.Sin(angleY) * MathU.Sin(angleX);
                float z = StarsRadius * MathU.Cos(angleY);

                IStarGameObject go = _environmentGameObjectFactory.GetStar();
                go.Transform.LocalPosition = new Vector3(x, y, z);
                // Each star gets a uniform scale between 0.2 and 0.5.
                go.LocalScale = Vector3.one * ((float) random.NextDouble() * 0.3f + 0.2f);
                // Shifts each star by the negative of the sky object's world position, then turns
                // it toward the world origin.
                go.Transform.Position -= Obj.Transform.Position;
                go.Transform.LookAt(Vector3.zero);
                gameObjects[i] = go;
            }

            MeshFilter[] meshFilters = new MeshFilter[StarsCount];
            for (int i = 0; i < StarsCount; i++)
                meshFilters[i] = gameObjects[i].MeshFilter;

            CombineInstance[] combineInstances = new CombineInstance[StarsCount];
            for (int i = 0; i < StarsCount; i++)
            {
                // Each star's mesh is captured with its full world matrix before the temporary
                // star object is destroyed; the combined mesh keeps the baked geometry.
                combineInstances[i].mesh = meshFilters[i].sharedMesh;
                combineInstances[i].transform = meshFilters[i].transform.localToWorldMatrix;
                gameObjects[i].Destroy();
            }

            // A mesh is created if the filter has none, and all stars are then merged into it as
            // one submesh using the captured matrices.
            if (_meshFilter.mesh == null)
                _meshFilter.mesh = new Mesh();
            _meshFilter.mesh.CombineMeshes(combineInstances, mergeSubMeshes: true, useMatrices: true);
        }

        private void Disappear(TimeDate time)
        {
            Color curColor = _starsMaterial.color;
            curColor.a = 1 - StarsDisappearsTimePeriod.InverseLerp(time);
            _starsMaterial.color = curColor;
            RotateStars(time);
        }

        private void RotateStars(TimeDate time)
        {
            // The rotation about the vertical axis is Ticks times 0.01 degrees, so 36000 ticks
            // turn the field once.
            _gameObject.transform.rotation = Quaternion.Euler(0, time.Ticks * 0.01f, 0);
        }

        private void SetStartState()
        {
            TimeDate now = _toolsService.TimeController.Now;

            // Same period order as Update; if no period matches, the state is left unchanged.
            if (DayTimePeriod.Contains(now))
            {
                _meshRenderer.enabled = false;
                _currentStarsState = MoonStarsState.WaitDay;
            }
            else if (StarsAppearsTimePeriod.Contains(now))
            {
                _meshRenderer.enabled = true;
                _currentStarsState = MoonStarsState.Appear;
            }
            else if (NightTimePeriod.Contains(now))
            {
                _meshRenderer.enabled = true;
                _currentStarsState = MoonStarsState.Show;
            }
            else if (StarsDisappearsTimePeriod.Contains(now))
            {
                _meshRenderer.enabled = true;
                _currentStarsState = MoonStarsState.Disappear;
            }
        }

        private void Show(TimeDate time)
        {
            Color curColor = _starsMaterial.color;
            curColor.a = 1f;
            _starsMaterial.color = curColor;
            RotateStars(time);
        }
        #endregion
    }
}
