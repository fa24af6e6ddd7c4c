/*
 * Shows a dialog about another player with their name, friendship status, a mute toggle and, for
 * an enemy, skin and armor, and turns the dialog's buttons into friendship actions. Each Show
 * overload stores the target id, name and show source in fields that every later handler reads,
 * fills the view and then shows it. Friendship-service events are attached when the window is
 * shown and detached on close or release, so status refreshes only while it is open. Button
 * presses go through ViewOnClosed, which may request, accept or decline friendship before raising
 * Closed with the stored player data.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Map.Item;
using Planet.Model.Network.Multiplayer;
using Planet.Service.Friendship;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.View;
using Planet.View.Game.Windows.TeleportToPlayerWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using UnityEngine;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Controller.Game.Windows.UserInfoWindow
{
	internal class UserInfoWindowController : DialogWindowController, IUserInfoWindowController
	{
		/// <summary>
		/// Adding a handler first drops every handler already attached, so only the most recently
		/// added subscriber is notified; removal works normally.
		/// </summary>
		public event Action<WindowButtonType, long, string, UserInfoShowSource> Closed
		{
			add
			{
				_closed = null;
				_closed += value;
			}
			remove
			{
				_closed -= value;
			}
		}

		public UserInfoWindowController(IUserInfoWindowView view, IViewStack viewStack, IModalViewStack modalViewStack, ISkinService skinService,
			IAdsToolsController adsToolsController, IFriendshipService friendshipService, IItemStackFactory itemStackFactory,
			IOptionsService optionsService) : base(viewStack, view, modalViewStack, adsToolsController)
		{
			_view = view;
			_skinService = skinService;
			_friendshipService = friendshipService;
			_itemStackFactory = itemStackFactory;
			_optionsService = optionsService;

			// The mute handler is attached once here, not in ShowView, so it does not follow the
			// show and close cycle of the friendship handlers.
			_view.MuteButtonClicked += ViewOnMuteButtonClicked;
		}

		public override void ShowView(bool nonStackable)
		{
			// Returning early while shown keeps the three friendship handlers from being attached
			// twice, which would make each status update run twice.
			if (IsShown)
			{
				return;
			}

			_friendshipService.FriendListUpdated += FriendshipServiceOnUpdated;
			_friendshipService.FriendshipRequested += FriendshipServiceOnFriendshipRequested;
			_friendshipService.FriendshipReplied += FriendshipServiceOnFriendshipReplied;

			base.ShowView(nonStackable);
		}

		public override IList<IReleasable> Release()
		{
			// Handlers are detached and Closed cleared before the base release, and the view is
			// added to the returned list so whoever owns the list frees it as well.
			Unsubscribe();
			_closed = null;
			IList<IReleasable> releasables = base.Release();
			releasables.Add(_view);

			return releasables;
		}

		public void Show(long playerId, string playerName, UserInfoShowSource showSource)
		{
			_showSource = showSource;
			_targetPlayerId = playerId;
			_playerName = playerName;

			FriendshipStatus status = _friendshipService.GetFriendshipStatus(playerId);
			// The localized status fills the first placeholder of the info text and the literal
			// "?" fills the other two.
			string str = string.Format(LangResources.Friendship.UserInfo, status.ToLocalizedString(), "?", "?");
			// The last argument tells the view whether this id is already in the muted list, so
			// the toggle opens in its saved state.
			_view.SetParameters(playerName, status, LangResources.Friendship.UserName, str, _optionsService.Options.MutedEnemyIds.Contains(_targetPlayerId));
			ShowView();
		}

		public void Show(EnemyInfo enemy, UserInfoShowSource showSource)
		{
			_showSource = showSource;
			_targetPlayerId = enemy.Id;
			_playerName = enemy.Name;

			// Textures loaded for the skin are freed again by UnloadSkinTextures in Close.
			Texture skinTexture = _skinService.GetSkinTextureBySkinId(enemy.SkinId);
			string str = string.Format(LangResources.Friendship.UserInfo, enemy.FriendshipStatus.ToLocalizedString(), "?", "?");

			// The dictionary stays null when the enemy has no armor array, and the view receives
			// that null as is.
			Dictionary<ArmorType, ItemStack> armorDict = null;
			// Armor entries 0 to 3 map to helmet, chest plate, leggins and boots, so the array
			// needs at least four entries; a slot whose item type is 0 gets a null stack, and the
			// size is narrowed to a byte.
			if (enemy.Armor != null)
			{
				armorDict = new Dictionary<ArmorType, ItemStack>();
				armorDict.Add(ArmorType.Helmet, enemy.Armor[0].item.type != 0
					? _itemStackFactory.CreateItemStack(enemy.Armor[0].item.type, (byte) enemy.Armor[0].size, enemy.Armor[0].item.metadata)
					: null);
				armorDict.Add(ArmorType.ChestPlate, enemy.Armor[1].item.type != 0
					? _itemStackFactory.CreateItemStack(enemy.Armor[1].item.type, (byte) enemy.Armor[1].size, enemy.Armor[1].item.metadata)
					: null);
				armorDict.Add(ArmorType.Leggins, enemy.Armor[2].item.type != 0
					? _itemStackFactory.CreateItemStack(enemy.Armor[2].item.type, (byte) enemy.Armor[2].size, enemy.Armor[2].item.metadata)
					: null);
				armorDict.Add(ArmorType.Boots, enemy.Armor[3].item.type != 0
					? _itemStackFactory.CreateItemStack(enemy.Armor[3].item.type, (byte) enemy.Armor[3].size, enemy.Armor[3].item.metadata)
					: null);
			}
			
			_view.SetParameters(enemy, armorDict, skinTexture, LangResources.Friendship.UserName, str,
				_optionsService.Options.MutedEnemyIds.Contains(_targetPlayerId));
			ShowView();
		}

		public override void Close(bool forcibly = false)
		{
			// Detaching before the base close stops friendship events from touching a closed view;
			// skin textures are unloaded only after the window is gone.
			Unsubscribe();
			base.Close(forcibly);
			_skinService.UnloadSkinTextures();
		}

		private void FriendshipServiceOnFriendshipReplied(protocol.pUserInfo userInfo, bool isAccepted)
		{
			// Request and reply events carry a user, so the view is refreshed only when that user
			// is the shown player.
			if (_targetPlayerId == userInfo.id)
			{
				_view.UpdateFriendshipStatus(_friendshipService.GetFriendshipStatus(_targetPlayerId));
			}
		}

		private void FriendshipServiceOnFriendshipRequested(protocol.pUserInfo userInfo)
		{
			if (_targetPlayerId == userInfo.id)
			{
				_view.UpdateFriendshipStatus(_friendshipService.GetFriendshipStatus(_targetPlayerId));
			}
		}

		private void FriendshipServiceOnUpdated()
		{
			// A list update carries no user, so the shown player's status is always re-read.
			_view.UpdateFriendshipStatus(_friendshipService.GetFriendshipStatus(_targetPlayerId));
		}

		private void ViewOnMuteButtonClicked(bool isMuted)
		{
			// The choice is stored by target id in the options service; the next Show reads it
			// back from MutedEnemyIds.
			_optionsService.SetEnemyMuted(_targetPlayerId, isMuted);
		}

		/// <summary>
		/// Positive with a pending request declines it, and Neutral with a pending request accepts
		/// it; both then return without closing or raising Closed, so the window stays open with
		/// the refreshed status. Negative closes nothing here but still raises Closed. Neutral with
		/// no friendship logs "AddToFriends" with Method set to "Through" and the show source,
		/// sends a request and closes. Any status or button outside the listed cases throws.
		/// </summary>
		protected override void ViewOnClosed(WindowButtonType windowButtonType)
		{
			switch (windowButtonType)
			{
				case WindowButtonType.Positive:
					switch (_friendshipService.GetFriendshipStatus(_targetPlayerId))
					{
						case FriendshipStatus.Approved:
							break;
						case FriendshipStatus.Pending:
							_friendshipService.FriendshipReply(_targetPlayerId, false);
							return;
						case FriendshipStatus.None:
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
					Close();
					break;
				
				case WindowButtonType.Negative:
					break;
				case WindowButtonType.Neutral:
					switch (_friendshipService.GetFriendshipStatus(_targetPlayerId))
					{
						case FriendshipStatus.Approved:
							Close();
							break;
						case FriendshipStatus.Pending:
							_friendshipService.FriendshipReply(_targetPlayerId, true);
							return;
						case FriendshipStatus.None:
							string eventName = "AddToFriends";
							Dictionary<string, string> eventParam = new Dictionary<string, string>();
							eventParam.Add("Method", $"Through {_showSource}");
							AnalyticsWrapper.LogEventWithParameters(eventName, eventParam);

							_friendshipService.FriendshipRequest(_targetPlayerId);
							Close();
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}
					break;
				
				default:
					throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
			}
			// Reached by every path except the two pending branches and the throws.
			OnClosed(windowButtonType, _targetPlayerId);
		}

		private void OnClosed(WindowButtonType windowButtonType, long playerId)
		{
			_closed?.Invoke(windowButtonType, playerId, _playerName, _showSource);
		}

		private void Unsubscribe()
		{
			_friendshipService.FriendListUpdated -= FriendshipServiceOnUpdated;
			_friendshipService.FriendshipRequested -= FriendshipServiceOnFriendshipRequested;
			_friendshipService.FriendshipReplied -= FriendshipServiceOnFriendshipReplied;
		}
		
		private readonly IFriendshipService _friendshipService;
		private readonly IItemStackFactory _itemStackFactory;
		private readonly IOptionsService _optionsService;
		private readonly ISkinService _skinService;

		private readonly IUserInfoWindowView _view;

		/// <summary>
		/// Backing field for Closed; the add accessor keeps it at one handler at most.
		/// </summary>
		private Action<WindowButtonType, long, string, UserInfoShowSource> _closed;
		private string _playerName;
		private UserInfoShowSource _showSource;
		private long _targetPlayerId;
	}
}
