/*
 * HUD controller for single-player survival games. It builds on SurvivalHUDController, passing the
 * absorption, lives, armor, oxygen, hunger, status-effect and misc stats controllers to it
 * unchanged. Opening the store hides the HUD and hands the base store action to the injected
 * ConnectionManager. Opening the store or options also subscribes a RemainOffline handler. If the
 * player stays offline, that handler keeps the screen awake, shows the HUD and re-enables input,
 * then removes itself. Closing either screen removes the handler, tells the manager to go offline
 * and sets the sleep timeout to NeverSleep before the base close logic runs. Chunk-rent coloring
 * is turned off.
 */
using System.Collections.Generic;
using Ninject;
using Planet.Controller.Game.DebugPanel;
using Planet.Controller.Game.GameMenu;
using Planet.Controller.Entity;
using Planet.Controller.Game.HUD.ChatMessagesWindow;
using Planet.Controller.Game.HUD.MicsStats;
using Planet.Controller.Game.HUD.PositionInfo;
using Planet.Controller.Game.HUD.Stats.ArmorStats;
using Planet.Controller.Game.HUD.Stats.HungerStats;
using Planet.Controller.Game.HUD.Stats.LivesStats;
using Planet.Controller.Game.HUD.Stats.OxygenStats;
using Planet.Controller.Game.HUD.StatusEffects;
using Planet.Controller.Game.HUD.SystemMessagesWindow;
using Planet.Controller.Game.HUD.TopButtons;
using Planet.Controller.Game.Toolbox;
using Planet.Enums.View;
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
	public class SingleplayerSurvivalHUDController : SurvivalHUDController, ISingleplayerSurvivalHUDController
	{
		public SingleplayerSurvivalHUDController(IViewControllerFactory viewControllerFactory, ISurvivalPositionInfoController positionInfoController, IUserInputService userInputService,
			ISingleplayerSurvivalTopButtonsController topButtonsController, IToolboxController toolboxController, IChatMessagesWindowController chatMessagesWindowController,
			ISystemMessagesWindowController systemMessagesWindowController, IControlsView controlsView, IAccount account, Service.ModalWindowsService.IWindowsService windowsService,
			IDebugPanelController debugPanelController, IAbsorptionStatsController absorptionStatsController, ILivesStatsController livesStatsController,
			IArmorStatsController armorStatsController, IOxygenStatsController oxygenStatsController, IPlayerController playerController, IViewStack viewStack, IDelayedStartLauncher delayedStartLauncher,
			ISingleplayerSurvivalGameMenuController gameMenuController, IHungerStatsController hungerStatsController, IStatusEffectsController statusEffectsController,
			IUIRootInheritor uiRootInheritor, IMiscStatsController miscStatsController, IEntityPoolService entityPoolService, IFriendshipService friendshipService,
			ITopNotificationService topNotificationService, IToolsService toolsService, IOptionsService optionService)
			: base(viewControllerFactory, positionInfoController, userInputService, topButtonsController, toolboxController, chatMessagesWindowController, systemMessagesWindowController, controlsView, account,
			miscStatsController, windowsService, debugPanelController, absorptionStatsController, livesStatsController, armorStatsController, oxygenStatsController,
			playerController, viewStack, delayedStartLauncher, gameMenuController, hungerStatsController, statusEffectsController, uiRootInheritor, entityPoolService, friendshipService,
			topNotificationService, toolsService, optionService)
		{
		}

		/// <summary>
		/// Filled by Ninject property injection, so it is available only after construction.
		/// </summary>
		[Inject]
		public IConnectionManager ConnectionManager { get; set; }

		protected override Enums.GameType Type
		{
			get { return Enums.GameType.SingleplayerSurvival; }
		}

		public override void ShowStore()
		{
			// Hidden before the connection check so the offline handler can bring the HUD back.
			Hide();

			// base.ShowStore is passed as a delegate; whether it runs is up to the manager.
			ConnectionManager.CheckAndInvokeAction(base.ShowStore);

			// Subscribed after the check so that choosing to stay offline restores the HUD.
			ConnectionManager.RemainOffline += ConnectionManagerOnRemainOffline;
		}

		public override IList<IReleasable> Release()
		{
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;
			return base.Release();
		}


		private void ConnectionManagerOnRemainOffline()
		{
			// Keeps the device screen from sleeping while play continues offline.
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

			// The handler removes itself, so it fires at most once per subscription.
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;

			Show( false );

			// Input is re-enabled together with the HUD.
			UserInputService.Enable();
		}

		protected override void OptionsControllerOnClosed(OptionsItemType changedOptions, bool skinListWasShown)
		{
			// The close step runs before the base handler, so the manager is already offline when
			// the base logic runs.
			ProcessConnectionRequiredViewClose();
			base.OptionsControllerOnClosed(changedOptions, skinListWasShown);
		}

		protected override void ProcessGameMenuButtonPressed(GameMenuButtonType gameMenuButtonType)
		{
			// A Quit press shows the HUD again before the base handles the button.
			if (gameMenuButtonType == GameMenuButtonType.Quit) Show(false);

			base.ProcessGameMenuButtonPressed(gameMenuButtonType);
		}

		protected override void ShowOptions(OptionsGroupType groupType = OptionsGroupType.Profile)
		{
			base.ShowOptions(groupType);

			// Options, like the store, restore the HUD if the player chooses to stay offline.
			ConnectionManager.RemainOffline += ConnectionManagerOnRemainOffline;
		}

		protected override void StoreControllerOnClosed(StoreControllerActionType storeControllerActionType)
		{
			ProcessConnectionRequiredViewClose();
			// Same order as for options: go offline first, then run the base close logic.
			base.StoreControllerOnClosed(storeControllerActionType);
		}

		/// <summary>
		/// Empty on purpose: single-player survival does not color the HUD by chunk rent status.
		/// </summary>
		protected override void UpdateHudColorByChunkRentStatus(ChunkRentStatus rentStatus)
		{
		}

		/// <summary>
		/// Removing the handler first stops a later RemainOffline from showing the HUD again after
		/// the screen has closed.
		/// </summary>
		private void ProcessConnectionRequiredViewClose()
		{
			ConnectionManager.RemainOffline -= ConnectionManagerOnRemainOffline;
			ConnectionManager.GoOffline();
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}
	}
}
