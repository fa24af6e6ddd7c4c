/*
 * Drives a moon sprite through a repeating daily cycle set by the game clock: hidden by day,
 * growing and fading in after dusk, riding an arc across the night, then growing and fading out
 * before dawn. Update reads the current time each frame and runs a four-state machine over the
 * static periods, calling Appear, Show or Disappear to set position, scale and alpha. All three
 * visible states share the position formula in PlaceMoon. SetStartState picks the state that
 * matches the clock when the controller is built or re-enabled, and each of its calls also moves
 * on to the next moon phase image.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Planet.Enums.Environment;
using Planet.Model.Atlas;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.View.Environment;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.Controller.Environment
{
    public class MoonController : Uniject.TestableComponent, IMoonController
    {
        /// <summary>
        /// The four periods follow one another through the day: day from 5:00 to 19:30, fade-in to
        /// 20:30, night to 4:00, fade-out to 5:00. Loop lets a period such as night wrap past
        /// midnight.
        /// </summary>
        private static readonly TimeDatePeriod DayTimePeriod = new TimeDatePeriod(new TimeDate(5, 0, 0), new TimeDate(19, 30, 0), Loop: true);
        private static readonly TimeDatePeriod MoonAppearsTimePeriod = new TimeDatePeriod(new TimeDate(19, 30, 0), new TimeDate(20, 30, 0), Loop: true);
        private static readonly TimeDatePeriod MoonDisappearsTimePeriod = new TimeDatePeriod(new TimeDate(4, 0, 0), new TimeDate(5, 0, 0), Loop: true);
        /// <summary>
        /// Clock value at which PlaceMoon puts the moon at angle zero, on the positive x axis.
        /// </summary>
        private static readonly float MoonZeroAngleTime = new TimeDate(19, 0, 0).Normalized;
        private static readonly TimeDatePeriod NightTimePeriod = new TimeDatePeriod(new TimeDate(20, 30, 0), new TimeDate(4, 0, 0), Loop: true);
        
        /// <summary>
        /// Scale read from the moon object at construction; Appear and Disappear scale relative to
        /// it, and Show restores it.
        /// </summary>
        private readonly Vector3 _defaultScale;
        [NotNull]
        private readonly IMoonGameObject _moon;
        [NotNull]
        private readonly IToolsService _toolsService;
        /// <summary>
        /// Texture offsets into a 4 by 2 grid of phase images on the moon material, top row first;
        /// _moonPhase indexes this array.
        /// </summary>
        private readonly Vector2[] _moonPhasesOffset =
        {
            new Vector2(0f,0.5f),
            new Vector2(0.25f,0.5f),
            new Vector2(0.5f,0.5f),
            new Vector2(0.75f,0.5f),
            new Vector2(0f,0f),
            new Vector2(0.25f,0f),
            new Vector2(0.5f,0f),
            new Vector2(0.75f,0f),
        };
        /// <summary>
        /// Current step of the cycle, changed only by ChangeState or set directly by SetStartState.
        /// </summary>
        private MoonStarsState _currentMoonState;
        private bool _enabled;
        private int _moonPhase;
        private ISkyCameraController _skyCameraController;

        public MoonController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", DontCreateDuplicates = true)] TestableGameObject obj, IToolsService toolsService, IMoonGameObject moon
            , ISkyCameraController skyCameraController, IAtlasResources atlasResources)
            : base(obj)
        {
            _toolsService = toolsService;
            _moon = moon;
            _skyCameraController = skyCameraController;
            _defaultScale = _moon.LocalScale;
            // The atlas phase material is assigned as the shared material, so the alpha and
            // texture offset written later go to that material object itself.
            _moon.MeshRenderer.sharedMaterial = atlasResources.MoonPhaseMaterial;
            SetStartState();
        }

        /*
        * -------------------------------------------------- Properties--------------------------------------------------
        */
        #region Properties

        public bool IsVisible { get { return _moon.MeshRenderer.enabled; } set { _moon.MeshRenderer.enabled = value; } }

        #endregion
        
        /*
        * -------------------------------------------------- PublicMethods --------------------------------------------------
        */
        #region PublicMethods
        
        public void SetActive(bool state)
        {
            // While _enabled is false, Update returns at once, so the moon stays where it was
            // until re-enabled.
            _enabled = state;
            _moon.SetActive(state);
            // Re-enabling resyncs the state with the clock, because time may have moved on while
            // the controller was disabled.
            if (state)
                SetStartState();
        }

        public void Update()
        {
            if (!_enabled)
                return;

            TimeDate now = _toolsService.TimeController.Now;

            // A transition only changes the state; drawing for the new state starts on the next
            // Update, so each change costs one frame without a visual update.
            switch (_currentMoonState)
            {
                case MoonStarsState.WaitDay:
                    if (!DayTimePeriod.Contains(now))
                        ChangeState(MoonStarsState.Appear);
                    break;
                case MoonStarsState.Appear:
                    if (MoonAppearsTimePeriod.Contains(now))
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
                    if (MoonDisappearsTimePeriod.Contains(now))
                        Disappear(now);
                    else
                        ChangeState(MoonStarsState.WaitDay);
                    break;
            }
        }
        #endregion
       
        /*
        * -------------------------------------------------- IReleasable --------------------------------------------------
        */
        #region IReleasable implementation
        public IList<IReleasable> Release()
        {
            // The moon object is handed back to the caller for release; only the camera reference
            // is dropped here.
            _skyCameraController = null;
            return new List<IReleasable> {_moon};
        }
        #endregion

        /*
        * -------------------------------------------------- Methods --------------------------------------------------
        */
        #region Methods
        private void Appear(TimeDate time)
        {
            PlaceMoon(time);

            // The ratio runs across the fade-in period, so scale goes from twice the default down
            // to the default and alpha rises from 0 to 1; at ratio 0.5 the scale is 1.5 times the
            // default and alpha is 0.5.
            float ratio = MoonAppearsTimePeriod.InverseLerp(time);
            Vector3 scale = Vector3.Lerp(_defaultScale * 2, _defaultScale, ratio);
            float alpha = ratio;

            _moon.LocalScale = scale;
            var curColor = _moon.MeshRenderer.sharedMaterial.color;
            curColor.a = alpha;
            _moon.MeshRenderer.sharedMaterial.color = curColor;
        }

        private void ChangeState(MoonStarsState nextState)
        {
            switch (nextState)
            {
                case MoonStarsState.WaitDay:
                    _moon.SetActive(false);
                    // Entering WaitDay advances the phase by one and wraps it, so index 7 is
                    // followed by index 0 and each following night shows the next phase image.
                    _moonPhase = NGUIMath.RepeatIndex(_moonPhase += 1, _moonPhasesOffset.Length);
                    _moon.MeshRenderer.sharedMaterial.mainTextureOffset = _moonPhasesOffset[_moonPhase];
                    break;

                case MoonStarsState.Appear:
                    _moon.SetActive(true);
                    break;

                case MoonStarsState.Show:
                    _moon.SetActive(true);
                    break;

                case MoonStarsState.Disappear:
                    _moon.SetActive(true);
                    break;
            }

            _currentMoonState = nextState;
        }

        private void Disappear(TimeDate time)
        {
            PlaceMoon(time);

            float ratio = MoonDisappearsTimePeriod.InverseLerp(time);
            // The reverse of Appear: scale grows from the default to twice the default while alpha
            // falls from 1 to 0.
            Vector3 scale = Vector3.Lerp(_defaultScale, _defaultScale * 2, ratio);
            float alpha = 1 - ratio;

            _moon.LocalScale = scale;
            var curColor = _moon.MeshRenderer.sharedMaterial.color;
            curColor.a = alpha;
            _moon.MeshRenderer.sharedMaterial.color = curColor;
        }

        private void PlaceMoon(TimeDate time)
        {
            // The angle is 360 degrees times the clock's offset from MoonZeroAngleTime, placed on
            // a circle of radius 75 in the x-y plane; at 19:00 the angle is 0, so the moon sits at
            // (75, 0, 0).
            float angle = 360 * (time.Normalized - MoonZeroAngleTime);
            float x = 75 * MathU.Cos(angle * Mathf.Deg2Rad);
            float y = 75 * MathU.Sin(angle * Mathf.Deg2Rad);
            _moon.LocalPosition = new Vector3(x, y, 0);
            // Turns the moon toward the sky camera so the quad faces the viewer; this needs
            // _skyCameraController, which Release clears.
            _moon.LookAt(_skyCameraController.Position);
        }

        private void SetStartState()
        {
            TimeDate now = _toolsService.TimeController.Now;

            // Each call advances the phase, so the constructor and every SetActive(true) show the
            // next phase image.
            _moonPhase = NGUIMath.RepeatIndex(_moonPhase += 1, _moonPhasesOffset.Length);
            _moon.MeshRenderer.sharedMaterial.mainTextureOffset = _moonPhasesOffset[_moonPhase];

            // Periods are checked in the same order that Update walks them; if none matches,
            // _currentMoonState keeps its prior value.
            if (DayTimePeriod.Contains(now))
            {
                _moon.SetActive(false);
                _currentMoonState = MoonStarsState.WaitDay;
            }
            else if (MoonAppearsTimePeriod.Contains(now))
            {
                _moon.SetActive(true);
                _currentMoonState = MoonStarsState.Appear;
            }
            else if (NightTimePeriod.Contains(now))
            {
                _moon.SetActive(true);
                _currentMoonState = MoonStarsState.Show;
            }
            else if (MoonDisappearsTimePeriod.Contains(now))
            {
                _moon.SetActive(true);
                _currentMoonState = MoonStarsState.Disappear;
            }
        }

        private void Show(TimeDate time)
        {
            PlaceMoon(time);

            // Show resets scale and alpha on every frame, so a state entered in the middle of a
            // fade still ends fully visible at the default size.
            _moon.LocalScale = _defaultScale;
            var curColor = _moon.MeshRenderer.sharedMaterial.color;
            curColor.a = 1f;
            _moon.MeshRenderer.sharedMaterial.color = curColor;
        }
        #endregion
    }
}
