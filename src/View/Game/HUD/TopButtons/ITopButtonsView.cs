/*
 * Declares the HUD top-buttons view, which raises a typed click event for its buttons and signals
 * Ready. A chat drop-down reports item clicks and open-state changes. The view exposes background,
 * drop-down and chat-toggle transforms and a list of dead-area rectangles. Setters cover chat
 * filtering, parental control, offset, HUD colour, toggle-icon rotation and a friendship
 * notification.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.View.Shared.DropDown.DropDownItem;
using UnityEngine;
using Uniject;

namespace Planet.View.Game.HUD.TopButtons
{
	public interface ITopButtonsView : IView
	{
		event Action<TopButtonsButtonType> ButtonClick;

		UISprite ChatButtonsBackground { get; }

		List<Rect> DeadAreas { get; }

		event Action<ChatButtonType> DropDownItemClicked;

		event Action<bool> DropDownStateChange;

		ITransform DropDownTransform { get; }

		Transform HelpButtonsBackground { get; }

		Transform MenuButtonsBackground { get; }

		event Action Ready;

		Transform StoreButtonsBackground { get; }

		Transform ToggleChatButtonsWidgetTransform { get; }

		void HideDropDown();

		void SetChatFilteredFlag(bool isChatFiltered);

		void SetDropDownListItems(List<IDropDownItem<ChatButtonType>> list);

		void SetOffset(int offset);

		void SetParentalControl(bool enable);

		void SetToggleChatButtonIconZRotation(float z);

		void ShowFriendshipNotification(bool state);

		void UpdateHudColors(Color color);
	}
}
