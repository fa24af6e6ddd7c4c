/*
 * New game input window initialized with string drop-down items and a game type; it closes with a
 * game type and two strings.
 */
using System.Collections.Generic;
using System;
using Planet.Enums;
using Planet.View.Shared.Windows.InputWindow;
using Uniject;
using Planet.View.Shared.DropDown.DropDownItem;

namespace Planet.View.MainMenu.SinglePlayer
{
	public interface ICreateNewGameView : IInputWindowView
	{
		event Action<GameType, string, string> Closed;

		ITransform DropDownTransform { get; }

		void Initialize(List<IDropDownItem<string>> dropList, GameType gameType);
	}
}
