/*
 * Turns raw finger gestures from the wrapper into game-level events. A drag by the tracked finger
 * rotates the view and raises Look. A finger held still raises Select and Dig, and raises DigStart
 * once it has been held past DigTimeDelay. A tap raises Select and, after a delay, Build, while
 * pinches pass straight through. All handlers share one set of flags and timestamps, so a running
 * dig, look drag or pending build changes how later gestures are treated. Enabled gates all but
 * the pinch and stationary-end handlers, CanAction filters out dead areas, and the handlers act
 * only between Subscribe and Unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;
using Planet.Service.UserInput;
using Planet.Service.UserInput.Benchmark;
using Planet.Tools;

namespace Planet.Service
{
    public class FingerInputService : IFingerInputService
    {
        public FingerInputService(IDelayedStartLauncher delayedStartLauncher, 
			IFingerGesturesWrapper fingerGesturesWrapper)
        {
        	FingerGesturesWrapper = fingerGesturesWrapper;
        	_delayedStartLauncher = delayedStartLauncher;
        }

        public IFingerGesturesWrapper FingerGesturesWrapper { get; set; }

        /// <summary>
        /// Set by StartController after a delay and cleared at once by StopController.
        /// </summary>
        public bool Enabled { get; set; }

        #region Events

        /// <summary>
        /// Each call adds another copy of every handler, so it must be paired with Unsubscribe or
        /// each gesture is handled more than once.
        /// </summary>
        public void Subscribe()
        {
            FingerGesturesWrapper.DragMove += FingerGesturesWrapperDragMove;
            FingerGesturesWrapper.DragBegin += FingerGesturesWrapperDragBegin;
            FingerGesturesWrapper.DragEnd += FingerGesturesWrapperDragEnd;
            FingerGesturesWrapper.FingerStationaryBegin += FingerGesturesWrapperFingerStationaryBegin;
            FingerGesturesWrapper.FingerStationary += FingerGesturesWrapperFingerStationary;
            FingerGesturesWrapper.FingerStationaryEnd += FingerGesturesWrapperFingerStationaryEnd;
            FingerGesturesWrapper.PinchMove += FingerGesturesWrapperOnPinchMove;
            FingerGesturesWrapper.PinchBegin += FingerGesturesWrapperOnPinchBegin;
            FingerGesturesWrapper.PinchEnd += FingerGesturesWrapperOnPinchEnd;
            FingerGesturesWrapper.FingerUp += FingerGesturesWrapperFingerUp;
            FingerGesturesWrapper.Tap += FingerGesturesWrapperOnTap;
            _isNewBlockSelected = false;
        }


        private void FingerGesturesWrapperOnPinchEnd()
        {
            OnPinchEnd();
        }

        private void FingerGesturesWrapperOnPinchBegin()
        {
            OnPinchBegin();
        }

        private void FingerGesturesWrapperOnPinchMove(UnityEngine.Vector2 position, float deltaPinch)
        {
            OnPinchMove(position, deltaPinch);
        }

        public void Unsubscribe()
        {
            FingerGesturesWrapper.DragMove -= FingerGesturesWrapperDragMove;
            FingerGesturesWrapper.DragBegin -= FingerGesturesWrapperDragBegin;
            FingerGesturesWrapper.DragEnd -= FingerGesturesWrapperDragEnd;
            FingerGesturesWrapper.FingerStationaryBegin -= FingerGesturesWrapperFingerStationaryBegin;
            FingerGesturesWrapper.FingerStationary -= FingerGesturesWrapperFingerStationary;
            FingerGesturesWrapper.FingerStationaryEnd -= FingerGesturesWrapperFingerStationaryEnd;
            FingerGesturesWrapper.PinchMove -= FingerGesturesWrapperOnPinchMove;
            FingerGesturesWrapper.PinchBegin -= FingerGesturesWrapperOnPinchBegin;
            FingerGesturesWrapper.PinchEnd -= FingerGesturesWrapperOnPinchEnd;
            FingerGesturesWrapper.FingerUp -= FingerGesturesWrapperFingerUp;
            FingerGesturesWrapper.Tap -= FingerGesturesWrapperOnTap;
        }

        #endregion
        #region Interface methods

        /// <summary>
        /// When a new block is selected outside using mode, the hold timer restarts now and digging
        /// is cleared, so the finger must again be held past DigTimeDelay before DigStart fires.
        /// </summary>
        public void SetIsNewBlockSelected(bool isNewBlock)
        {
            _isNewBlockSelected = isNewBlock;
            if (!_isNewBlockSelected || _isUsing)
            {
                return;
            }

            _timeDigStart = UnityEngine.Time.time;
            _isDigging = false;
        }

        public void SetUsingMode(bool isUsing)
        {
            _isUsing = isUsing;
        }

        /// <summary>
        /// The components are stored swapped because drags add horizontal movement to x and Look
        /// sends y first, so Look reports the angle back in its given order. A first component
        /// above 89 is shifted down by 360, so angles in the 0 to 360 range land near the -89 to 89
        /// clamp. For example, 350 becomes -10.
        /// </summary>
        public void InitializeRotationAngle(UnityEngine.Vector2 angle)
        {
            _rotationAngle = new UnityEngine.Vector2(angle.y, angle.x);
            if (_rotationAngle.y > 89)
            {
                _rotationAngle.y -= 360;
            }
        }

        public void SetControlsDeadAreas(IEnumerable<UnityEngine.Rect> rects)
        {
            _controlsRects.Clear();
            // The sequence is enumerated once and is used directly when it is already an array.
            var rectsToAdd = rects as UnityEngine.Rect[] ?? rects.ToArray(); 
            _controlsRects.AddRange(rectsToAdd);
        }

        /// <summary>
        /// Element 0 must be the chat area and the rest are general dead areas; an empty list
        /// throws on the first index.
        /// </summary>
        public void SetDeadAreas(List<UnityEngine.Rect> rects)
        {
            _chatRect = rects[0];
            _rects.Clear();
            for (var i = 1; i < rects.Count; i++)
            {
                _rects.Add(rects[i]);
            }
        }

        public void SetChatDeadAreaEnabled(bool state)
        {
            _checkChatRect = state;
        }

        #endregion
        #region Events handle

        /// <summary>
        /// Runs after a delay once the tracked finger lifts. A pending build leaves DigStop unsent,
        /// and in every case Select(false) is raised with a zero position.
        /// </summary>
        private void ProcessFingerUp()
        {
            if (!_isBuilding)
            {
                OnDigStop();
                _isDigging = false;
            }

            OnSelect(false, UnityEngine.Vector2.zero);
            _isSelecting = false;
            _isBuilding = false;
        }

        /// <summary>
        /// Enabling is deferred by 50 on the launcher, so input arriving right after the call is
        /// still ignored unless Enabled was already true.
        /// </summary>
        public void StartController()
        {
            _delayedStartLauncher.StopAll();
            _delayedStartLauncher.PerformAction(() =>
            {
                Enabled = true;

            }, 50);
        }

        /// <summary>
        /// Enabled drops at once so handlers ignore new input, and DigStop is raised even if no dig
        /// was running; the digging and selecting flags clear only after a delay of 50.
        /// </summary>
        public void StopController()
        {
            _delayedStartLauncher.StopAll();
            Enabled = false;

            _delayedStartLauncher.PerformAction(() =>
            {
                _isDigging = false;
                _isSelecting = false;
            }, 50);

            OnDigStop();
        }

        /// <summary>
        /// Replaces the dig start time with the given value, clears the dig and selection flags and
        /// raises DragBegin with a zero position.
        /// </summary>
        public void FinishDig(float elapsedTime)
        {
            _timeDigStart = elapsedTime;
            _isSelecting = false;
            _isDigging = false;
            _isNewBlockSelected = false;
            OnDragBegin(UnityEngine.Vector2.zero);
        }

        #endregion
        #region FingerGesturesWrapper

        /// <summary>
        /// A drag that begins while no dig is running sets _dontDig, which stops FingerStationary
        /// from raising Dig or DigStart until DragEnd clears it. The finger is remembered as the
        /// one that rotates the view.
        /// </summary>
        private void FingerGesturesWrapperDragBegin(int fingerIndex, UnityEngine.Vector2 position, UnityEngine.Vector2 delta)
        {
        	if (!Enabled)
            {
                return;
            }

            if (!CanAction(position))
            {
                return;
            }

            if (!_isDigging)
            {
                _dontDig = true;
            }
            _dragLookFinger = fingerIndex;
        }

        /// <summary>
        /// Only Enabled is checked, not the dead areas, so a drag that ends over a control still
        /// ends. The end time is kept so that a tap arriving within 0.01 of it is dropped.
        /// </summary>
        private void FingerGesturesWrapperDragEnd(int fingerIndex, UnityEngine.Vector2 position, UnityEngine.Vector2 delta)
        {
            if (!Enabled)
            {
                return;
            }

            if (_dragLookFinger == fingerIndex)
            {
                _dragLookFinger = -1;
            }

            _timeDragEnd = UnityEngine.Time.time;
            OnDragEnd(position);
            _isDigging = false;
            _isNewBlockSelected = false;
            _dontDig = false;
        }

        /// <summary>
        /// Only the finger recorded at DragBegin rotates the view, and nothing happens while Look
        /// has no subscribers.
        /// </summary>
        private void FingerGesturesWrapperDragMove(int fingerIndex, UnityEngine.Vector2 position, UnityEngine.Vector2 delta)
        {
            Action<UnityEngine.Vector3> look = Look;
            if (look == null)
            {
                return;
            }

            if (!Enabled)
            {
                return;
            }

            if (fingerIndex == _dragLookFinger)
            {
                // The vertical delta is inverted, then the whole delta is scaled. On a phone, (10,
                // 4) becomes (2, -0.8) and is added to the stored angle. y is then clamped to
                // -89..89 and Look receives (y, x, 0). DragMove is raised only while no dig is
                // running.
                delta.y = -delta.y;

                if (DeviceInfo.IsTablet)
                {
                    delta *= TabletAngleChangingMultiplier;
                }
                else
                {
                    delta *= DefaultAngleChangingMultiplier;
                }

                _rotationAngle += delta;
                _rotationAngle.y = UnityEngine.MathU.Clamp(_rotationAngle.y, -89f, 89f);
                look(new UnityEngine.Vector3(_rotationAngle.y, _rotationAngle.x, 0));

                if (!_isDigging)
                {
                    OnDragMove(position);
                }
            }
        }

        /// <summary>
        /// Only the finger recorded at FingerStationaryBegin counts. Its first tick starts the hold
        /// timer and raises Select, and while _dontDig is set nothing further happens.
        /// </summary>
        private void FingerGesturesWrapperFingerStationary(int fingerIndex, UnityEngine.Vector2 fingerPos)
        {
            if (!CanAction(fingerPos))
            {
                return;
            }

            if (fingerIndex != _digFinger)
            {
                return;
            }

            if (!_isSelecting)
            {
                _timeDigStart = UnityEngine.Time.time;
                _isSelecting = true;
                OnSelect(true, fingerPos);
            }

            if (_dontDig)
            {
                return;
            }

            // The start time is rewritten to now minus the delay, so TimeDigStart plus
            // DigTimeDelay equals the moment DigStart fired. For example, a hold begun at 10.00
            // that first passes the delay at 10.20 is stored as 10.05.
            if (!_isDigging && (UnityEngine.Time.time - _timeDigStart > DigTimeDelay))
            {
                if (!_isDragMoving || _digBeforeDragMove || _isUsing)
                {
                    _isDigging = true;
                    _timeDigStart = UnityEngine.Time.time - DigTimeDelay;
                    SLogger.Log(SLogger.LogComponents.FingerGestures,
                        () => string.Format("OnDigStart: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPos));
                    OnDigStart(fingerPos);
                    _digBeforeDragMove = true;
                }
            }

            // Dig is raised on every accepted tick, including those before DigStart, carrying the
            // stored start time and the delay.
            var eventArgs = new DigEventArgs(_timeDigStart, DigTimeDelay);
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnDig: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPos));
            OnDig(fingerPos, eventArgs);
        }

        /// <summary>
        /// Records the finger that later stationary ticks and FingerUp track, and raises Select at
        /// its position.
        /// </summary>
        private void FingerGesturesWrapperFingerStationaryBegin(int fingerIndex, UnityEngine.Vector2 fingerPos)
        {
            if (!CanAction(fingerPos))
            {
                return;
            }

            _digFinger = fingerIndex;
            OnSelect(true, fingerPos);
        }

        /// <summary>
        /// Clears the tracked finger only when the ending finger is that one.
        /// </summary>
        private void FingerGesturesWrapperFingerStationaryEnd(int fingerIndex, UnityEngine.Vector2 fingerPos)
        {
            if (fingerIndex == _digFinger)
            {
                _digFinger = -1;
            }
        }

        private void FingerGesturesWrapperFingerUp(int fingerIndex, UnityEngine.Vector2 vector2) 
        {
            // While a finger is tracked, other fingers lifting are ignored; with none tracked
            // (-1), any finger passes.
            if (fingerIndex != _digFinger && _digFinger != -1)
            {
                return;
            }

            // The drag flags reset before the Enabled check, so they clear even while disabled.
            _isDragMoving = false;
            _digBeforeDragMove = false;

            if (!Enabled)
            {
                return;
            }

            _isNewBlockSelected = false;
            // A pending build waits 300 here, compared with the 150 before Build in the tap
            // handler. ProcessFingerUp also skips DigStop for it.
            _delayedStartLauncher.PerformAction(ProcessFingerUp, _isBuilding ? 300 : 50);
        }

        private void FingerGesturesWrapperOnTap(UnityEngine.Vector2 fingerPos)
        {
            if (!CanAction(fingerPos))
            {
                return;
            }

            if (_isDigging)
            {
                return;
            }

            if (UnityEngine.Time.time - _timeDragEnd < 0.01f)
            {
                return;
            }

            OnSelect(true, fingerPos);
            // Build fires after a delay of 150 at the captured position, and _isBuilding changes
            // how the next finger-up is handled.
            _delayedStartLauncher.PerformAction(() => OnBuild(fingerPos), 150);
            _isBuilding = true;
        }

        #endregion
        #region Check methods

        /// <summary>
        /// True only when enabled, outside every general and control dead area, and outside the
        /// chat area unless its check is turned off.
        /// </summary>
        private bool CanAction(UnityEngine.Vector2 fingerPos)
        {
            if (!Enabled)
            {
                return false;
            }

            return CheckRects(fingerPos, _rects) && CheckRects(fingerPos, _controlsRects) 
                && !(CheckRect(fingerPos, _chatRect) && _checkChatRect);
        }

        /// <summary>
        /// Returns true when no rect contains the point, which includes an empty list.
        /// </summary>
        private bool CheckRects(UnityEngine.Vector2 fingerPos, List<UnityEngine.Rect> rects)
        {
            for (var i = 0; i < rects.Count; i++)
            {
                if (CheckRect(fingerPos, rects[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool CheckRect(UnityEngine.Vector2 fingerPos, UnityEngine.Rect rect)
        {
            // Passing true lets rects with negative width or height still match.
            return rect.Contains(fingerPos, true);
        }

        #endregion
        #region Events

        public event Action<UnityEngine.Vector2> Build;
        public event Action<UnityEngine.Vector2, DigEventArgs> Dig;
        public event Action<UnityEngine.Vector2> DigStart;
        public event Action DigStop;
        public event Action<UnityEngine.Vector2> DragBegin;
        public event Action<UnityEngine.Vector2> DragEnd;
        public event Action<UnityEngine.Vector2> DragMove;
        public event Action<UnityEngine.Vector2, float> PinchMove;
        public event Action PinchBegin;
        public event Action PinchEnd;
        public event Action<bool, UnityEngine.Vector2> Select;
        public event Action<UnityEngine.Vector3> Look;

        /// <summary>
        /// Each raiser copies its event to a local before the null check, so a handler removed
        /// between the check and the call cannot cause a null invocation.
        /// </summary>
        private void OnBuild(UnityEngine.Vector2 fingerPosition)
        {
            Action<UnityEngine.Vector2> evt = Build;
            if (evt != null)
            {
                evt(fingerPosition);
            }
        }

        private void OnDig(UnityEngine.Vector2 fingerPosition, DigEventArgs eventArgs)
        {
            Action<UnityEngine.Vector2, DigEventArgs> evt = Dig;
            if (evt != null)
            {
                evt(fingerPosition, eventArgs);
            }
        }

        private void OnDigStart(UnityEngine.Vector2 fingerPosition)
        {
            Action<UnityEngine.Vector2> evt = DigStart;
            if (evt != null)
            {
                evt(fingerPosition);
            }
        }

        private void OnDigStop()
        {
            Action evt = DigStop;
            if (evt != null)
            {
                evt();
            }
        }

        private void OnDragEnd(UnityEngine.Vector2 position)
        {
            Action<UnityEngine.Vector2> evt = DragEnd;
            if (evt != null)
            {
                evt(position);
            }
        }

        private void OnDragMove(UnityEngine.Vector2 position)
        {
            Action<UnityEngine.Vector2> evt = DragMove;
            if (evt != null)
            {
                evt(position);
            }
        }

        private void OnDragBegin(UnityEngine.Vector2 position)
        {
            Action<UnityEngine.Vector2> evt = DragBegin;
            if (evt != null)
            {
                evt(position);
            }
        }

        private void OnSelect(bool state, UnityEngine.Vector2 fingerPosition)
        {
            Action<bool, UnityEngine.Vector2> evt = Select;
            if (evt != null)
            {
                evt(state, fingerPosition);
            }
        }

        /// <summary>
        /// The pinch raisers are virtual, and the wrappers call them with no Enabled or dead-area
        /// check.
        /// </summary>
        protected virtual void OnPinchMove(UnityEngine.Vector2 position, float delta)
        {
            Action<UnityEngine.Vector2, float> evt = PinchMove;
            if (evt != null)
            {
                evt(position, delta);
            }
        }

        protected virtual void OnPinchBegin()
        {
            Action evt = PinchBegin;
            if (evt != null)
            {
                evt();
            }
        }

        protected virtual void OnPinchEnd()
        {
            Action evt = PinchEnd;
            if (evt != null)
            {
                evt();
            }
        }

        #endregion

        /// <summary>
        /// Filled by SetControlsDeadAreas and SetDeadAreas; CanAction rejects touches inside any of
        /// them.
        /// </summary>
        private readonly List<UnityEngine.Rect> _controlsRects = new List<UnityEngine.Rect>();
        private readonly List<UnityEngine.Rect> _rects = new List<UnityEngine.Rect>();
        /// <summary>
        /// Blocks touches only while _checkChatRect is true.
        /// </summary>
        private UnityEngine.Rect _chatRect;
        /// <summary>
        /// x accumulates horizontal drag and is sent second to Look; y accumulates inverted
        /// vertical drag, is clamped to -89..89 and is sent first.
        /// </summary>
        private UnityEngine.Vector2 _rotationAngle = UnityEngine.Vector2.zero;
        private readonly IDelayedStartLauncher _delayedStartLauncher;
        /// <summary>
        /// -1 means no finger is tracked; the same holds for _dragLookFinger.
        /// </summary>
        private int _digFinger = -1;
        private int _dragLookFinger = -1;
        private bool _digBeforeDragMove;
        private bool _isBuilding;
        private bool _isDigging;
        private bool _isDragMoving;
        private bool _isNewBlockSelected;
        private bool _isSelecting;
        private bool _isUsing;
        private bool _dontDig;
        private bool _checkChatRect = true;
        private float _timeDigStart;
        private float _timeDragEnd;
		/// <summary>
		/// Time in seconds, compared against UnityEngine.Time.time, that a finger must be held
		/// still before DigStart.
		/// </summary>
		private const float DigTimeDelay = 0.15f;
		private const float TabletAngleChangingMultiplier = 0.25f;
		private const float DefaultAngleChangingMultiplier = 0.2f;
    }
}
