/*
 * Wraps finger gesture input as events: drag begin, move and end, finger down, move, stationary
 * and up, pinch, and tap. Other input code can subscribe to it.
 */
using System;
using UnityEngine;

namespace Planet.Tools
{
    public interface IFingerGesturesWrapper
    {
        /// <summary>
        /// Drag events carry an int and two Vector2 values, finger events an int and one Vector2,
        /// and Tap only a Vector2.
        /// </summary>
        event Action<int, Vector2, Vector2> DragBegin;

        event Action<int, Vector2, Vector2> DragEnd;

        event Action<int, Vector2, Vector2> DragMove;

        event Action<int, Vector2> FingerDown;

        event Action<int, Vector2> FingerMove;

        event Action<int, Vector2> FingerStationary;

        event Action<int, Vector2> FingerStationaryBegin;

        event Action<int, Vector2> FingerStationaryEnd;

        event Action<int, Vector2> FingerUp;

        event Action PinchBegin;

        event Action PinchEnd;

        event Action<Vector2, float> PinchMove;

        event Action<Vector2> Tap;
    }
}
