/*
 * Re-exposes input events for game logic and manages which touch and keyboard controllers are
 * registered. Build and Dig are Func events that return ProcessBlockResult, so a subscriber's
 * answer flows back to the input side. Zoom, EscapePressed, Registered and UserInputStateChanged
 * are added beyond the touch controller's events.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.UserInput
{
    public interface IUserInputService : IReleasable
    {
        /// <summary>
        /// Because this is a Func event, invoking it with several subscribers returns only the last
        /// handler's result.
        /// </summary>
        event Func<Vector2, ProcessBlockResult> Build;

        event Func<Vector2, DigEventArgs, ProcessBlockResult> Dig;

        event Action<Vector2> DigStart;

        event Action DigStop;

        event Action<bool> FlyDown;

        event Action<bool> FlyModeSet;

        event Action<bool> FlyUp;

        event Action<Quaternion> Look;

        event Action<Vector2> Move;

        event Action Ready;
        event Action<bool> Zoom;
        bool Enabled { get; }
        event Action<bool, Vector2> Select;

        event Action<bool> SneakModeSet;
        
        event Action<bool> UserInputStateChanged;

        void Disable();
        void Enable();

        void FinishDig(float elapsedTime);

        void InitializeRotationAngle(Vector2 angle);
       
        /// <summary>
        /// Touch and keyboard controllers each have a Register and Unregister pair.
        /// </summary>
        void RegisterTouchInputController();
        void SetChatDeadAreaEnabled(bool state);
        void SetDeadAreas(List<Rect> rects, Rect chatDropdownRect);
        void SetIsNewBlockSelected(bool isNewBlock);
        void SetJoystickVisibility(bool isVisible);
        void SetLeftHandMode(bool isLeftHand);
        void SetOffset(int offset);
        void SetScale(float buttonsScale, float joysticksScale);
        /// <summary>
        /// Named SetUseMode here but SetUsingMode on ITouchInputController; isUsing defaults to
        /// false in both.
        /// </summary>
        void SetUseMode(bool isUsing = false);
        void SetSplitControlMode(bool isSplitControlMode);
        void ShowView();
        void UnregisterTouchInputController();
        void RegisterKeyboardController();
        void UnregisterKeyboardController();
        event Action EscapePressed;
        event Action Registered;
    }
}
