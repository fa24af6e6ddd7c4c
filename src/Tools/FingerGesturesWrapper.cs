/*
 * Translates EasyTouch's static gesture events into this class's own events. Swipes become Drag
 * events and pinches become PinchBegin, PinchMove and PinchEnd. Touch start, down and up become
 * FingerDown, FingerMove, the FingerStationary events, FingerUp and Tap. A per-finger flag records
 * whether a finger is held still, which picks the stationary event to raise. A pinch flag makes
 * PinchBegin fire once per pinch. Each raise helper copies its event to a local before the null
 * check and invokes that copy.
 */
using System;
using System.Collections.Generic;

using HedgehogTeam.EasyTouch;

using UnityEngine;

using Uniject.Impl;

namespace Planet.Tools
{
    public class FingerGesturesWrapper : Uniject.TestableComponent, IFingerGesturesWrapper
    {
        /// <summary>
        /// Set by the first pinch event and cleared by PinchEnd, so only the first On_Pinch of a
        /// sequence raises PinchBegin before PinchMove.
        /// </summary>
        private bool _isPinching;

        /// <summary>
        /// Maps a finger index to true while that finger counts as stationary. Entries are added on
        /// the first touch-down of an index and stay afterwards, and OnFingerStationaryEnd resets
        /// them to false.
        /// </summary>
        private readonly Dictionary<int, bool> _stationaryFingers = new Dictionary<int, bool>();

        /// <summary>
        /// Subscribes to EasyTouch's static events, so every gesture EasyTouch reports reaches this
        /// instance once it is built.
        /// </summary>
        public FingerGesturesWrapper([Resource("Prefabs/EasyTouch")] Uniject.TestableGameObject obj) : base(obj)
        {
            EasyTouch.On_SwipeStart += EasyTouchOnSwipeStart;
            EasyTouch.On_Swipe += EasyTouchOnSwipe;
            EasyTouch.On_SwipeEnd += EasyTouchOnSwipeEnd;
            EasyTouch.On_Pinch += EasyTouchOnPinch;
            EasyTouch.On_PinchEnd += EasyTouchOnPinchEnd;
            EasyTouch.On_TouchDown += EasyTouchOnTouchDown;
            EasyTouch.On_TouchStart += EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp += EasyTouchOnOnTouchUp;
        }

        /// <summary>
        /// Raises FingerUp first, then Tap for a short, nearly still touch, then
        /// FingerStationaryEnd if the finger was flagged stationary.
        /// </summary>
        private void EasyTouchOnOnTouchUp(Gesture gesture)
        {
            int fingerIndex = gesture.fingerIndex;
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerUp: [Ind: {0}|Pos: {1}|Delta.magnitude: {2}|Ratio: {3}]",
                fingerIndex, gesture.position, gesture.deltaPosition.magnitude, Tools.NGUIScreenRatio));
            OnFingerUp(fingerIndex, gesture.position);
            // A tap needs actionTime below 0.3 and a delta magnitude under 1 after scaling by
            // NGUIScreenRatio. For example, a delta of 2 with a ratio of 0.4 gives 0.8 and counts
            // as a tap, while a ratio of 1 gives 2 and does not.
            if (gesture.actionTime < 0.3f && gesture.deltaPosition.magnitude * Tools.NGUIScreenRatio < 1f)
            {
                SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerStationaryEnd: [Pos: {0}]", gesture.position));
                OnTap(gesture.position);
            }
            // ContainsKey is checked first because the dictionary indexer throws
            // KeyNotFoundException for a finger never seen on touch-down.
            if (_stationaryFingers.ContainsKey(fingerIndex) && _stationaryFingers[fingerIndex])
            {
                SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerStationaryEnd: [Ind: {0}|Pos: {1}]", fingerIndex, gesture.position));
                OnFingerStationaryEnd(fingerIndex, gesture.position);
            }
        }

        private void EasyTouchOnPinch(Gesture gesture)
        {
            if (!_isPinching)
            {
                SLogger.Log(SLogger.LogComponents.FingerGestures, () => "OnPinchBegin");
                OnPinchBegin();
                _isPinching = true;
            }
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnPinchMove: [Pos: {0}|Delta: {1}]", gesture.position, gesture.deltaPinch));
            OnPinchMove(gesture.position, gesture.deltaPinch);
        }

        private void EasyTouchOnPinchEnd(Gesture gesture)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => "OnPinchEnd");
            OnPinchEnd();
            // Clearing the flag lets the next pinch raise PinchBegin again.
            _isPinching = false;
        }

        private void EasyTouchOnSwipe(Gesture gesture)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnDragMove: [Pos: {0}|Delta: {1}]", gesture.position, gesture.deltaPosition));
            OnDragMove(gesture.fingerIndex, gesture.position, gesture.deltaPosition);
        }

        private void EasyTouchOnSwipeEnd(Gesture gesture)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures,
                () => string.Format("OnDragEnd: [Ind: {0}|Pos: {1}|Delta: {2}]", gesture.fingerIndex, gesture.position, gesture.deltaPosition));
            OnDragEnd(gesture.fingerIndex, gesture.position, gesture.deltaPosition);
        }

        private void EasyTouchOnSwipeStart(Gesture gesture)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures,
                () => string.Format("OnDragBegin: [Ind: {0}|Pos: {1}|Delta: {2}]", gesture.fingerIndex, gesture.position, gesture.deltaPosition));
            OnDragBegin(gesture.fingerIndex, gesture.position, gesture.deltaPosition);
        }

        /// <summary>
        /// Runs a two-state machine per finger. A still touch (delta under 3 after more than 0.3)
        /// raises FingerStationaryBegin once, then FingerStationary on later events. Movement
        /// raises FingerStationaryEnd if the finger was still, otherwise FingerMove. For example, a
        /// finger held still for 0.5 gets Begin and then Stationary; when it moves by 5 it gets
        /// StationaryEnd, and after that FingerMove.
        /// </summary>
        private void EasyTouchOnTouchDown(Gesture gesture)
        {
            int fingerIndex = gesture.fingerIndex;
            Vector2 fingerPosition = gesture.position;
            // Adding false on first sight keeps the indexer below from throwing.
            if (!_stationaryFingers.ContainsKey(fingerIndex))
            {
                _stationaryFingers.Add(fingerIndex, false);
            }
            bool moveOrStationary = _stationaryFingers[fingerIndex];

            // The delta threshold of 3 here is raw, unlike the scaled threshold of 1 used for
            // taps.
            if (gesture.deltaPosition.magnitude < 3f && gesture.actionTime > 0.3f)
            {
                if (moveOrStationary)
                {
                    SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerStationary: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPosition));
                    OnFingerStationary(fingerIndex, fingerPosition);
                }
                else
                {
                    // Setting the flag before raising the event means the next still event takes
                    // the FingerStationary branch.
                    _stationaryFingers[fingerIndex] = true;
                    SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerStationaryBegin: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPosition));
                    OnFingerStationaryBegin(fingerIndex, fingerPosition);
                }
            }
            else
            {
                if (moveOrStationary)
                {
                    SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerStationaryEnd: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPosition));
                    OnFingerStationaryEnd(fingerIndex, fingerPosition);
                }
                else
                {
                    SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerMove: [Ind: {0}|Pos: {1}]", fingerIndex, fingerPosition));
                    OnFingerMove(fingerIndex, fingerPosition);
                }
            }
        }

        private void EasyTouchOnTouchStart(Gesture gesture)
        {
            SLogger.Log(SLogger.LogComponents.FingerGestures, () => string.Format("OnFingerDown: [Ind: {0}|Pos: {1}]", gesture.fingerIndex, gesture.position));
            OnFingerDown(gesture.fingerIndex, gesture.position);
        }

        /// <summary>
        /// Drag events carry the finger index, position and delta; PinchMove carries the position
        /// and EasyTouch's deltaPinch.
        /// </summary>
        public event Action<int, Vector2, Vector2> DragBegin;

        public event Action<int, Vector2, Vector2> DragEnd;

        public event Action<int, Vector2, Vector2> DragMove;

        public event Action<int, Vector2> FingerDown;

        public event Action<int, Vector2> FingerMove;

        public event Action<int, Vector2> FingerStationary;

        public event Action<int, Vector2> FingerStationaryBegin;

        public event Action<int, Vector2> FingerStationaryEnd;

        public event Action<int, Vector2> FingerUp;

        public event Action PinchBegin;

        public event Action PinchEnd;

        public event Action<Vector2, float> PinchMove;

        public event Action<Vector2> Tap;

        private void OnDragBegin(int fingerIndex, Vector2 position, Vector2 deltaPosition)
        {
            // The local copy keeps the delegate from turning null between the check and the call
            // if a handler unsubscribes meanwhile.
            Action<int, Vector2, Vector2> handler = DragBegin;
            if (handler != null)
            {
                handler(fingerIndex, position, deltaPosition);
            }
        }

        private void OnDragEnd(int fingerIndex, Vector2 position, Vector2 deltaPosition)
        {
            Action<int, Vector2, Vector2> handler = DragEnd;
            if (handler != null)
            {
                handler(fingerIndex, position, deltaPosition);
            }
        }

        private void OnDragMove(int fingerIndex, Vector2 position, Vector2 deltaPosition)
        {
            Action<int, Vector2, Vector2> handler = DragMove;
            if (handler != null)
            {
                handler(fingerIndex, position, deltaPosition);
            }
        }

        private void OnFingerDown(int fingerIndex, Vector2 fingerPosition)
        {
            Action<int, Vector2> handler = FingerDown;
            if (handler != null)
            {
                handler(fingerIndex, fingerPosition);
            }
        }

        private void OnFingerMove(int fingerIndex, Vector2 fingerPosition)
        {
            Action<int, Vector2> handler = FingerMove;
            if (handler != null)
            {
                handler(fingerIndex, fingerPosition);
            }
        }

        private void OnFingerStationary(int fingerIndex, Vector2 position)
        {
            Action<int, Vector2> handler = FingerStationary;
            if (handler != null)
            {
                handler(fingerIndex, position);
            }
        }

        private void OnFingerStationaryBegin(int fingerIndex, Vector2 fingerPosition)
        {
            Action<int, Vector2> handler = FingerStationaryBegin;
            if (handler != null)
            {
                handler(fingerIndex, fingerPosition);
            }
        }

        private void OnFingerStationaryEnd(int fingerIndex, Vector2 fingerPosition)
        {
            // The flag is cleared before raising, so a StationaryEnd raised on touch-down is not
            // raised a second time when the finger lifts.
            _stationaryFingers[fingerIndex] = false;
            Action<int, Vector2> handler = FingerStationaryEnd;
            if (handler != null)
            {
                handler(fingerIndex, fingerPosition);
            }
        }

        private void OnFingerUp(int fingerIndex, Vector2 fingerPosition)
        {
            Action<int, Vector2> handler = FingerUp;
            if (handler != null)
            {
                handler(fingerIndex, fingerPosition);
            }
        }

        private void OnPinchBegin()
        {
            Action handler = PinchBegin;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnPinchEnd()
        {
            Action handler = PinchEnd;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnPinchMove(Vector2 position, float delta)
        {
            Action<Vector2, float> handler = PinchMove;
            if (handler != null)
            {
                handler(position, delta);
            }
        }

        private void OnTap(Vector2 position)
        {
            Action<Vector2> handler = Tap;
            if (handler != null)
            {
                handler(position);
            }
        }
    }
}
