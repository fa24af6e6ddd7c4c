namespace Planet.Service
{
    using System;
    using System.Collections.Generic;
    using Planet.Service.UserInput;
    using UnityEngine;

    /// <summary>
    /// Turns touch gestures into game actions such as build, dig, select, drag, pinch and look.
    /// </summary>
    public interface IFingerInputService
    {
        #region Events

        /// <summary>
        ///     Invoked on each finger down event
        /// </summary>
        event Action<Vector2> Build;

        /// <summary>
        ///     On dig is done
        /// </summary>
        event Action<Vector2, DigEventArgs> Dig;

        /// <summary>
        ///     Invoked on each finger down event
        /// </summary>
        event Action<Vector2> DigStart;

        /// <summary>
        ///     Invoked on each finger up event with total time on both events
        /// </summary>
        event Action DigStop;

        /// <summary>
        ///     Invoked when one finger drags on screen in position (first touch)
        /// </summary>
        event Action<Vector2> DragBegin;

        /// <summary>
        ///     Invoked when one finger dragging ends
        /// </summary>
        event Action<Vector2> DragEnd;

        /// <summary>
        ///     Invoked when one finger drags on screen in position
        /// </summary>
        event Action<Vector2> DragMove;

        /// <summary>
        ///     Pinch finger move
        /// </summary>
        event Action<Vector2, float> PinchMove;

        /// <summary>
        ///     Invoked when pinching begins
        /// </summary>
        event Action PinchBegin;

        /// <summary>
        ///     Invoked when pinching ends
        /// </summary>
        event Action PinchEnd;

        /// <summary>
        ///     Invoked on each finger down event
        /// </summary>
        event Action<bool, Vector2> Select;

        #endregion

        /// <summary>
        /// Turns the gesture processing on or off.
        /// </summary>
        bool Enabled { get; set; }

        #region Private Methods

        void Subscribe();

        void Unsubscribe();

        void StopController();

        void StartController();
        #endregion

        #region Public Methods

        /// <summary>
        /// Stop digging and sends event
        /// </summary>
        /// <param name="elapsedTime">Elapsed time for digging</param>
        void FinishDig(float elapsedTime);

        /// <summary>
        /// Screen rectangles of the controls where touches are ignored.
        /// </summary>
        void SetControlsDeadAreas(IEnumerable<Rect> rects);

        /// <summary>
        /// Takes a list of rectangles where touches are ignored.
        /// </summary>
        void SetDeadAreas(List<Rect> rects);

        /// <summary>
        /// Enabling (true) or disabling (false) dead zone of the Chat system button
        /// </summary>
        /// <param name="state">true or false</param>
        void SetChatDeadAreaEnabled(bool state);

        /// <summary>
        /// The block-selection state is shared with the keyboard input service, which has the same
        /// setter.
        /// </summary>
        void SetIsNewBlockSelected(bool isNewBlock);

        void SetUsingMode(bool isUsing);
        #endregion

        /// <summary>
        /// Raised with a rotation for the camera look.
        /// </summary>
        event Action<Vector3> Look;

        /// <summary>
        /// Sets the starting rotation that later look events build on.
        /// </summary>
        void InitializeRotationAngle(Vector2 angle);
    }
}
