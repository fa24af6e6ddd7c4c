/*
 * Declares the contract for the top row of HUD buttons. Callers push state into it through setters
 * for offset, scale, HUD colour, parental control, chat filtering, the chat toggle icon and the
 * chat drop-down. They also read its background transforms and screen rectangles. It answers
 * through four events: readiness, button clicks, drop-down item picks and drop-down open state.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Model.Map;
using Planet.Tools.Map;
using Planet.View.Shared.ToolButton;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Game.HUD.TopButtons
{
    public interface ITopButtonsController : IViewController, IReleasable
    {
        /// <summary>
        /// A list of rectangles, unlike the single DeadArea Rect exposed by the hotbar, toolbox,
        /// ads and notification contracts.
        /// </summary>
        List<Rect> DeadAreas { get; }
        UISprite ChatButtonsBackground { get; }
        Transform HelpButtonsBackground { get; }
        Transform MenuButtonsBackground { get; }
        Transform StoreButtonsBackground { get; }

        void SetFriendshipNotification(bool state);
        void SetOffset(int offset);
        void SetParentalControl(bool enable);
        void SetChatFilteredFlag(bool isChatFiltered);
        void SetScale(float scale);
        void SetToggleChatButtonIconZRotation(float z);
        void UpdateChatDropDown(ChatButtonType chatButtonType);
        void UpdateHudColors(Color color);
        void HideDropDown();

        event Action Ready;
        event Action<TopButtonsButtonType> ButtonClick;
        event Action<ChatButtonType> DropDownItemClicked;
        event Action<bool> DropDownStateChanged;
    }
}
