/*
 * Touch controls that carry the same event shapes as IJoystick under slightly different names and
 * add a sneak click. They expose the joystick, the jump and sneak buttons and their dead areas.
 */
using System;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public interface ITouchControlsView : IControlsView
    {
        event Action JumpButtonClick;
        event Action<bool> JumpButtonPress;
        event Action<Vector2> PositionChanged;
        event Action Ready;
        event Action SneakButtonClick;

        Rect[] DeadAreas { get; }

        IJoystick Joystick { get; }

        ITransform JoystickJumpButton { get; }

        ITransform RightJumpButton { get; }

        ITransform SneakButtonTransform { get; }

        void SetLeftHandMode(bool isLeftHand);

        /// <summary>
        /// The method takes separate button and joystick scales, whereas IJoystick.SetScale takes
        /// one.
        /// </summary>
        void SetScale(float buttonsScale, float joysticksScale);
    }
}
