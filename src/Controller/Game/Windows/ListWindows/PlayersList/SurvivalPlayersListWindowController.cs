/*
 * Survival-mode players-list window: it takes the same dependencies as the base controller in a
 * different order and forwards them unchanged. Its only change is that Type answers Survival
 * instead of Creative; everything else comes from PlayersListWindowController.
 */
namespace Planet.Controller.Game.Windows.ListWindows.PlayersList
{
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums;
    using Planet.View;
    using Planet.Model.Options;
    using Planet.Model.View;
    using Planet.View.Game.Windows.ListWindows.PlayersListWindowView;
    using Planet.Service.EntityPool;
    using Uniject;

    internal class SurvivalPlayersListWindowController : PlayersListWindowController
    {
        public SurvivalPlayersListWindowController(
            IViewStack viewStack,
            IViewModelFactory viewModelFactory,
            IEntityPoolService entityPoolService,
            IPlayersListWindowView view,
            IAccount account,
            IAdsToolsController adsToolsController)
            : base(viewStack, adsToolsController, view, entityPoolService, viewModelFactory, account)
        {
        }

        /// <summary>
        /// Replaces the base's Creative value, so code that reads Type on this controller sees
        /// Survival.
        /// </summary>
        protected override GameType Type
        {
            get
            {
                return GameType.Survival;
            }
        }
    }
}
