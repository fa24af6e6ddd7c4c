/*
 * HUD controller for single-player creative games. It waits on only four widget flags and turns
 * off the base chat-ready handling, build zone notice and rent-status coloring. The store and
 * options screens go through ConnectionManager: the HUD is hidden and the base store is passed as
 * the action to run. A RemainOffline handler then waits to show the HUD again and re-enable input
 * if the player stays offline. When either screen closes, that handler is removed and the manager
 * goes offline. Every path back sets the screen sleep timeout to NeverSleep.
 */
using System.Collections.Generic;
using Ninject;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Entity;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.Toolbox;
using Planet.Enums.View;
using Planet.Model.Inventory;
using Planet.Model.Options;
using Planet.Service.EntityPool;
using Planet.Service.Friendship;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.TopNotification;
using Planet.Service.Tools;
using Planet.Service.UserInput;
using Planet.View;
using Planet.View.Game.HUD.Controls;
using Planet.View.UIRootInheritor;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD
{
	public class SingleplayerCreativeHUDController : HUDController, ISingleplayerCreativeHUDController
	{
		public SingleplayerCreativeHUDController(IViewControllerFactory viewControllerFactory, ISurvivalPositionInfoController positionInfoController,
			IUserInputService userInputService, ISingleplayerSurvivalTopButtonsController topButtonsController, IToolboxController toolboxController,
			IChatMessagesWindowController chatMessagesWindowController, ISystemMessagesWindowController systemMessagesWindowController,
			IControlsView controlsView, IAccount account, Service.ModalWindowsService.IWindowsService windowsService, IDebugPanelController debugPanelController,
			IPlayerController playerController, ISingleplayerCreativeGameMenuController gameMenuController, IViewStack viewStack, IDelayedStartLauncher delayedStartLauncher,
			IUIRootInheritor uiRootInheritor, IEntityPoolService entityPoolService, IFriendshipService friendshipService, ITopNotificationService topNotificationService,
			IToolsService toolsService, IOptionsService optionService) : base(viewControllerFactory, positionInfoController, userInputService,
			topButtonsController, toolboxController, chatMessagesWindowController, systemMessagesWindowController, controlsView, account,
			windowsService, debugPanelController, playerController, gameMenuController, viewStack, delayedStartLauncher, topNotificationService, uiRootInheritor,
			entityPoolService, friendshipService, toolsService, optionService)
		{
		}

		/// <summary>
		/// Set by Ninject property injection after construction, so it cannot be used inside the
		/// constructor.
		/// </summary>
		[Inject]
		public IConnectionManager ConnectionManager { get; set; }

		protected override ReadyFlags AllReadyFlags
		{
			get
			{
				// The chat messages window is not among the awaited flags, which matches the empty
				// ChatMessagesWindowControllerOnReady below.
				return ReadyFlags.PositionInfo | ReadyFlags.Toolbox | ReadyFlags.MediaShare | ReadyFlags.TopButtons;
			}
		}

		protected override Enums.GameType Type
		{
			get { return Enums.GameType.SingleplayerCreative; }
		}

		public override void Initialize(IInventoryPlayer inventory)
		{
			base.Initialize(inventory);

			// Runs after the base initialization, so it overrides whatever vertical parent that
			// step gave the system messages window.
			SystemMessagesWindowController.SetVerticalParent(null);
		}

		public override void ShowStore()
		{
			// The HUD is hidden before the connection check. If the player stays offline,
			// ConnectionManagerOnRemainOffline shows it again.
			Hide();

			// The base store is passed as the action; whether and when it runs is left to the
			// manager.
			ConnectionManager.CheckAndInvokeAction(base.ShowStore);

			ConnectionManager.RemainOffline += ConnectionManagerOnRemainOffline;
		}

		public override IList<IReleasable> Release()
		{
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;
			return base.Release();
		}

		private void ConnectionManagerOnRemainOffline()
		{
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

			// The handler removes itself, so one subscription reacts to at most one offline
			// choice.
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;

			Show( false );

			// Input is turned back on together with the HUD once the player stays offline.
			UserInputService.Enable();
		}

		/// <summary>
		/// Empty on purpose: this mode does not react to the chat window becoming ready.
		/// </summary>
		protected override void ChatMessagesWindowControllerOnReady()
		{
		}

		protected override void OptionsControllerOnClosed(OptionsItemType changedOptions, bool skinListWasShown)
		{
			// The pending offline handler is removed and the manager goes offline before the base
			// close logic runs.
			ProcessConnectionRequiredViewClose();
			base.OptionsControllerOnClosed(changedOptions, skinListWasShown);
		}

		protected override void ProcessGameMenuButtonPressed(GameMenuButtonType gameMenuButtonType)
		{
			// On Quit, the HUD is shown again before the base handles the button.
			if (gameMenuButtonType == GameMenuButtonType.Quit) Show(false);

			base.ProcessGameMenuButtonPressed(gameMenuButtonType);
		}

		protected override void ShowBuildZoneNotification()
		{
		}

		protected override void ShowOptions(OptionsGroupType groupType = OptionsGroupType.Profile)
		{
			base.ShowOptions(groupType);

			// Subscribed after the base opens options, so staying offline from there also restores
			// the HUD and input.
			ConnectionManager.RemainOffline += ConnectionManagerOnRemainOffline;
		}

		protected override void StoreControllerOnClosed(StoreControllerActionType storeControllerActionType)
		{
			ProcessConnectionRequiredViewClose();
			base.StoreControllerOnClosed(storeControllerActionType);
		}

		protected override void UpdateHudColorByChunkRentStatus(ChunkRentStatus rentStatus)
		{
		}

		/// <summary>
		/// Shared close step for the store and options screens. Removing the handler first stops a
		/// later RemainOffline from showing the HUD again after the screen has already closed.
		/// </summary>
		private void ProcessConnectionRequiredViewClose()
		{
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;
			ConnectionManager.GoOffline();
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}
	}
}
