/*
 * Moves the sun across the sky according to the game clock and publishes how far a sunrise or
 * sunset has progressed, through Ratio, IsSunRise and GlowColor. Update runs a four-state machine,
 * Sleep, Rise, Walk and Set, over the static periods. Rise and Set change scale, tint and alpha
 * along with the glow color, and all three visible states use PlaceSun for position. ChangeState
 * does the entry work for each state, such as resetting scale and color on entering Walk.
 * SetStartState picks the state that matches the current time at construction and on each
 * re-enable.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Planet.Enums.Environment;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Environment
{
    public class SunController : Uniject.TestableComponent, ISunController
    {
        /// <summary>
        /// The periods follow one another through the day: sunrise from 4:30 to 6:00, day to 18:00,
        /// sunset to 19:30, then night back to 4:30.
        /// </summary>
        [NotNull] private static readonly TimeDatePeriod DayTimePeriod = new TimeDatePeriod(new TimeDate(6, 0, 0), new TimeDate(18, 0, 0), Loop: true);
        [NotNull] private static readonly Color32 GlowOrangeColor = new Color32(255, 165, 55, 255);
        [NotNull] private static readonly Color32 GlowRedColor = new Color32(190, 0, 0, 255);
        [NotNull] private static readonly TimeDatePeriod NightTimePeriod = new TimeDatePeriod(new TimeDate(19, 30, 0), new TimeDate(4, 30, 0), Loop: true);
        [NotNull] private static readonly TimeDatePeriod SunAppearsTimePeriod = new TimeDatePeriod(new TimeDate(4, 30, 0), new TimeDate(6, 0, 0), Loop: true);
        [NotNull] private static readonly TimeDatePeriod SunDisappearsTimePeriod = new TimeDatePeriod(new TimeDate(18, 0, 0), new TimeDate(19, 30, 0), Loop: true);
        [NotNull]
        private static readonly Color32 SunRedColor = new Color32(255, 165, 0, 255);
        [NotNull] private readonly Vector3 _defaultScale;
        [NotNull] private readonly ISunGameObject _sun;
        [NotNull] private readonly IToolsService _toolsService;
        /// <summary>
        /// The last angle in degrees computed by PlaceSun.
        /// </summary>
        private float _angle;
        private SunState _currentSunState;
        private bool _enabled;
        [CanBeNull] private ISkyCameraController _skyCameraController;

        public SunController([Resource("Prefabs/Environment/Sky", ScenePath = "ActiveGameObject", DontCreateDuplicates = true)] TestableGameObject obj, IToolsService toolsService,
            [NotNull] ISunGameObject sun, ISkyCameraController skyCameraController) : base(obj)
        {
            _toolsService = toolsService;
            _sun = sun;
            _skyCameraController = skyCameraController;
            _defaultScale = _sun.LocalScale;
            // A Ratio of -1 means no rise or set is in progress; Rise and Set overwrite it with
            // their progress.
            Ratio = -1;
            IsSunRise = false;
            SetStartState();
        }

        /*
        * -------------------------------------------------- Properties--------------------------------------------------
        */
        #region Properties
        public Color32 GlowColor { get; private set; }
        /// <summary>
        /// True from entering Rise until entering Walk.
        /// </summary>
        public bool IsSunRise { get; private set; }
        public bool IsVisible
        {
            get { return _sun.MeshRenderer.enabled; }
            set { _sun.MeshRenderer.enabled = value; }
        }

        public Vector3 LocalPosition
        {
            get { return _sun.LocalPosition; }
        }
        public float Ratio { get; private set; }
        #endregion

        /*
        * -------------------------------------------------- IReleasable --------------------------------------------------
        */
        #region IReleasable implementation
        public IList<IReleasable> Release()
        {
            _skyCameraController = null;
            return new List<IReleasable> { _sun };
        }
        #endregion

        /*
        * -------------------------------------------------- Methods --------------------------------------------------
        */
        #region Methods
        public void SetActive(bool state)
        {
            _enabled = state;
            _sun.SetActive(state);
            if (state)
                SetStartState();
        }

        public void Update()
        {
            if (!_enabled)
                return;

            TimeDate now = _toolsService.TimeController.Now;
            
            switch (_currentSunState)
            {
                case SunState.Sleep:
                    if (!NightTimePeriod.Contains(now))
                        ChangeState(SunState.Rise);
                    break;
                case SunState.Rise:
                    if (SunAppearsTimePeriod.Contains(now))
                        Rise(now);
                    else
                        ChangeState(SunState.Walk);
                    break;
                case SunState.Walk:
                    // The sun is placed before the period check, so the last Walk frame still
                    // moves it; Set's own drawing starts on the Update after the transition.
                    Walk(now);
                    if (!DayTimePeriod.Contains(now))
                        ChangeState(SunState.Set);
                    break;
                case SunState.Set:
                    if (SunDisappearsTimePeriod.Contains(now))
                        Set(now);
                    else
                        ChangeState(SunState.Sleep);
                    break;
            }
        }

        private void ChangeState(SunState nextState)
        {
            switch (nextState)
            {
                case SunState.Sleep:
                    Ratio = -1;
                    _sun.SetActive(false);
                    break;

                case SunState.Walk:
                    // Entering Walk restores the default scale and a white color, clearing the
                    // tint and size left by Rise.
                    _sun.LocalScale = _defaultScale;
                    _sun.SetColor(Color.white);
                    Ratio = -1;
                    IsSunRise = false;
                    break;

                case SunState.Rise:
                    // IsSunRise stays true through Rise and is cleared on entering Walk; Set never
                    // sets it.
                    IsSunRise = true;
                    _sun.SetActive(true);
                    break;

                case SunState.Set:
                    _sun.SetActive(true);
                    break;
            }

            _currentSunState = nextState;
        }

        private void PlaceSun(TimeDate time)
        {
            float ratio = time.Normalized;
            // Clock values above 0.75 are folded to negative, so late evening continues on from
            // before the morning start. For example, 0.8 becomes -0.2, giving an angle of 308.6 ×
            // (-0.2 + 0.041666668) ≈ -48.9 degrees, while 0 gives about 12.9 degrees.
            ratio = ratio > 0.75 ? ratio - 1 : ratio;
            _angle = 308.6f * (ratio + .041666668f);
            // Places the sun on a circle of radius 75 in the x-y plane, the same radius the moon
            // uses.
            float x = 75 * MathU.Cos(_angle * Mathf.Deg2Rad);
            float y = 75 * MathU.Sin(_angle * Mathf.Deg2Rad);
            _sun.LocalPosition = new Vector3(x, y, 0);
            _sun.LookAt(_skyCameraController.Position);
        }

        private void Rise(TimeDate time)
        {
            Ratio = SunAppearsTimePeriod.InverseLerp(time);
            Vector3 scale = Vector3.Lerp(_defaultScale * 2, _defaultScale, Ratio);
            // Color32.Lerp clamps its factor, so with Ratio*2-1 the sun stays fully SunRedColor
            // for the first half of the rise and blends to white over the second half; for
            // example, Ratio 0.75 gives a factor of 0.5.
            Color32 color = Color32.Lerp(SunRedColor, Color.white, Ratio * 2 - 1);
            GlowColor = Color32.Lerp(GlowRedColor, GlowOrangeColor, Ratio * 2 - 1);
            // The alpha and glow factors are Ratio*10, which reaches 1 after the first tenth of
            // the period. Past Ratio 0.9 the glow factor restarts at Ratio*10-9 and runs the glow
            // from 150 back toward 0.
            var alpha = (byte) MathU.Lerp(0, 255, Ratio * 10);
            var glowAlpha = (byte) MathU.Lerp(0, 150, Ratio * 10);
            if (Ratio > .9f)
                glowAlpha = (byte) MathU.Lerp(150, 0, Ratio * 10 - 9f);
            color.a = alpha;
            GlowColor = new Color32(GlowColor.r, GlowColor.g, GlowColor.b, glowAlpha);
            _sun.LocalScale = scale;
            _sun.SetColor(color);
            PlaceSun(time);
        }

        private void Set(TimeDate time)
        {
            Ratio = SunDisappearsTimePeriod.InverseLerp(time);
            Vector3 scale = Vector3.Lerp(_defaultScale, _defaultScale * 2, Ratio);
            // The mirror of Rise: the factor Ratio*2 reaches 1 at mid-period, so the sun is fully
            // SunRedColor for the whole second half. Alpha uses Ratio*10-9, which enters the 0 to
            // 1 range only during the last tenth of the period.
            Color32 color = Color32.Lerp(Color.white, SunRedColor, Ratio * 2);
            GlowColor = Color32.Lerp(GlowOrangeColor, GlowRedColor, Ratio * 2 - 1);
            var alpha = (byte) MathU.Lerp(255, 0, Ratio * 10 - 9f);
            var glowAlpha = (byte) MathU.Lerp(0, 200, Ratio * 10);
            if (Ratio > .9f)
                glowAlpha = (byte) MathU.Lerp(200, 0, Ratio * 10 - 9f);
            color.a = alpha;
            GlowColor = new Color32(GlowColor.r, GlowColor.g, GlowColor.b, glowAlpha);
            _sun.LocalScale = scale;
            _sun.SetColor(color);
            PlaceSun(time);
        }

        private void SetStartState()
        {
            TimeDate now = _toolsService.TimeController.Now;

            // Night is checked first, in the same order as Update. Only the Walk case goes through
            // ChangeState, so scale and color are reset there; the other cases set the state field
            // directly.
            if (NightTimePeriod.Contains(now))
            {
                _sun.SetActive(false);
                _currentSunState = SunState.Sleep;
            }
            else if (SunAppearsTimePeriod.Contains(now))
            {
                _sun.SetActive(true);
                _currentSunState = SunState.Rise;
                IsSunRise = true;
            }
            else if (DayTimePeriod.Contains(now))
            {
                _sun.SetActive(true);
                ChangeState(SunState.Walk);
            }
            else if (SunDisappearsTimePeriod.Contains(now))
            {
                _sun.SetActive(true);
                _currentSunState = SunState.Set;
            }
        }

        private void Walk(TimeDate time)
        {
            PlaceSun(time);
        }
        #endregion
    }
}
