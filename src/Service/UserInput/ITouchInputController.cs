/*
 * Raises gameplay input events decoded from touches: movement, look, fly and sneak toggles, build,
 * dig, drag, pinch and select. Callers configure it through dead areas that exclude screen
 * regions, handedness, scale, offset and joystick visibility. Enable and Disable switch it as a
 * whole.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.UserInput
{
    public interface ITouchInputController : IReleasable
    {
        event Action<Vector2> Move;

        event Action Ready;
        event Action<bool> SneakModeSet;

        event Action<bool> FlyUp;
        event Action<bool> FlyDown;
        event Action<bool> FlyModeSet;

        event Action<Vector2> Build;
        /// <summary>
        /// Dig carries DigEventArgs along with the position. FinishDig reports back an elapsed
        /// time.
        /// </summary>
        event Action<Vector2, DigEventArgs> Dig;
        event Action<Vector2> DigStart;
        event Action DigStop;

        event Action<Vector2> DragBegin;
        event Action<Vector2> DragEnd;
        event Action<Vector2> DragMove;

        /// <summary>
        /// Carries a Vector2 and a float, the same shape as IFingerGesturesWrapper.PinchMove.
        /// </summary>
        event Action<Vector2, float> PinchMove;
        event Action PinchBegin;
        event Action PinchEnd;

        event Action<bool, Vector2> Select;

        /// <summary>
        /// Carries a Vector3, while IUserInputService.Look carries a Quaternion.
        /// </summary>
        event Action<Vector3> Look;

        void Disable();
        void Enable();

        void FinishDig(float elapsedTime);

        /// <summary>
        /// The chat dropdown rect is passed apart from the list, and SetChatDeadAreaEnabled toggles
        /// it separately.
        /// </summary>
        void SetDeadAreas(List<Rect> rects, Rect chatDropdownRect);
        void SetJoystickVisibility(bool isVisible);
        void SetControlsDeadAreas(IEnumerable<Rect> rects);
        void SetLeftHandMode(bool isLeftHand);
        void SetScale(float buttonsScale, float joysticksScale);
        void SetUsingMode(bool isUsing = false);
        void InitializeRotationAngle(Vector2 angle);
        void SetChatDeadAreaEnabled(bool state);
        void SetIsNewBlockSelected(bool isNewBlock);
        void SetOffset(int offset);
    }
}
