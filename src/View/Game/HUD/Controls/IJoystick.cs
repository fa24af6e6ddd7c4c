/*
 * On-screen joystick that reports jump clicks and presses, Vector2 position changes and readiness.
 * It can be shown, hidden, mirrored for the left hand, offset, scaled and stopped.
 */
using System;
using Uniject;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public interface IJoystick : ITestableComponent
    {
        event Action JumpButtonClicked;
        event Action<bool> JumpButtonPressed;
        event Action<Vector2> PositionChanged;
        event Action Ready;

        /// <summary>
        /// A single Rect here, while ITouchControlsView exposes an array of DeadAreas.
        /// </summary>
        Rect DeadArea { get; }

        Transform JumpButton { get; }

        Vector2 Position { get; }

        Vector2 Size { get; }

        ITransform Transform { get; }

        bool Visible { get; set; }

        void SetExclusionArea(Rect last);

        void SetLeftHandMode(bool isLeftHand);

        void SetOffset(int offset);

        void SetScale(float scale);

        void Stop();
    }
}
