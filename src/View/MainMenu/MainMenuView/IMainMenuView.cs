/*
 * Main menu view: it raises typed button clicks, localization changes, Ready and an int Change
 * event, and exposes its items, scroll list and version label. One Initialize overload takes the
 * supported languages and the current one; the other takes a game-mode count and current index. It
 * also centres on a map item and updates coins, info and the friendship notification.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;
using UnityEngine;
using Planet.View.MainMenu.MapSelect.MapSelectListItem;

namespace Planet.View.MainMenu.MainMenuView
{
	public interface IMainMenuView : IOffsettableView, IInteractableView
	{
		event Action<MainMenuButtonType> ButtonClicked;
		event Action<string> LocalizationChanged;

		UnityEngine.GameObject Items { get; }
		UIScrollViewAdv List { get; }
		UILabel VersionLabel { get; }
		
		void Initialize(IList<SystemLanguage> supportedLocalizations, SystemLanguage current);
		void SetFriendshipButtonNotificationState(bool state);
		void UpdateCoins(long accountCoins);
		void UpdateInfo();

		event Action Ready;
		event Action<int> Change;

		void CenterOnChild(IMapSelectListItem item);

		void Initialize(int gameModesCount, int currentModeIndex);
	}
}
