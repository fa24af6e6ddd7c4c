/*
 * Controls the players-list window. It turns view events into its own RequestPlayersList and
 * Closed events, and keeps a view model built from the account's player id, name and skin. Callers
 * show the window with Show, then push fresh lists through UpdatePlayers, and each update redraws
 * the view. Closed reports Positive with the clicked EnemyInfo, Negative on escape or a non-forced
 * close, and Neutral when the friends button is pressed. Release detaches from the account and
 * drops Closed listeners before handing the view back to be released.
 */
namespace Planet.Controller.Game.Windows.ListWindows.PlayersList
{
    using System;
    using System.Collections.Generic;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums.View;
    using Planet.Model.Network.Multiplayer;
    using Planet.Model.Options;
    using Planet.Model.View;
    using Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow;
    using Planet.Service.EntityPool;
    using Planet.View;
    using Planet.View.Game.Windows.ListWindows;
    using Planet.View.Game.Windows.ListWindows.PlayersListWindowView;
    using Planet.Enums;

    public class PlayersListWindowController : OffsettableViewController, IPlayersListWindowController
    {
        private readonly IAccount _account;
        private readonly IPlayersListWindowView _view;
        private readonly IPlayersListWindowViewModel _viewModel;

        public PlayersListWindowController(
            IViewStack viewStack,
            IAdsToolsController adsToolsController,
            IPlayersListWindowView view,
            IEntityPoolService entityPoolService,
            IViewModelFactory viewModelFactory,
            IAccount account) : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _account = account;

            _view.ActionButtonClicked += ViewOnActionButtonClicked;
            _view.ItemClicked += ViewOnItemClicked;
            _view.GoToFriendsClicked += ViewOnGoToFriendsClicked;
            _view.RequestPlayersList += ViewOnRequestPlayersList;
            _account.Updated += AccountOnUpdated;

            // The view model is created here from the account's current values; AccountOnUpdated
            // later re-initializes it with the same three values.
            _viewModel = viewModelFactory.CreatePlayersListWindowViewModel(entityPoolService, _account.PlayerId, _account.PlayerName, _account.Skin);
        }

        public event Action RequestPlayersList;

        public event Action<WindowButtonType, EnemyInfo> Closed;

        /// <summary>
        /// The base controller answers Creative; subclasses override this to name their own mode.
        /// </summary>
        protected virtual GameType Type
        {
            get
            {
                return GameType.Creative;
            }
        }

        public void Show()
        {
            // The view must be shown before Initialize binds the view model to it.
            ShowView();
            _view.Initialize(_viewModel);
        }


        public void UpdatePlayers(List<EnemyInfo> enemyList)
        {
            _viewModel.UpdateModel(enemyList);
            _view.Refresh();
        }

        /// <summary>
        /// The refresh runs after the base has shown the view, so the view draws whatever the model
        /// currently holds.
        /// </summary>
        public override void ShowView(bool nonStackable)
        {
            base.ShowView(nonStackable);
            _view.Refresh();
        }

        public override IList<Uniject.Interface.IReleasable> Release()
        {
            _account.Updated -= AccountOnUpdated;
            Closed = null;

            var list = base.Release();
            list.Add(_view);
            return list;
        }

        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            // The model gets null on every close, forced or not, so this session's list is not
            // carried into the next Show. Listeners are only notified when the close is not
            // forced.
            _viewModel.UpdateModel(null);

            if (!forcibly)
            {
                OnClosed(WindowButtonType.Negative, null);
            }
        }

        private void AccountOnUpdated()
        {
            _viewModel.InitializeModel(_account.PlayerId, _account.PlayerName, _account.Skin);
            // A hidden view is not redrawn here; it picks up the new account data on its next
            // ShowView, which refreshes.
            if (_view.IsShown)
            {
                _view.Refresh();
            }
        }

        private void ViewOnRequestPlayersList()
        {
            if (RequestPlayersList != null)
            {
                RequestPlayersList();
            }
        }

        /// <summary>
        /// The action button only redraws the view and raises nothing.
        /// </summary>
        private void ViewOnActionButtonClicked()
        {
            _view.Refresh();
        }

        protected void ViewOnItemClicked(EnemyInfo enemyInfo)
        {
            OnClosed(WindowButtonType.Positive, enemyInfo);
        }

        /// <summary>
        /// Escape always reports Negative with no player, after the base has handled the key.
        /// </summary>
        protected override void OnEscapePressed()
        {
            base.OnEscapePressed();
            OnClosed(WindowButtonType.Negative, null);
        }

        /// <summary>
        /// Calling base.Close skips this class's override, so the model is not cleared and no
        /// Negative is raised; listeners see only Neutral.
        /// </summary>
        private void ViewOnGoToFriendsClicked()
        {
            base.Close(false);
            OnClosed(WindowButtonType.Neutral, null);
        }

        private void OnClosed(WindowButtonType buttonType, EnemyInfo enemyInfo)
        {
            // The delegate is copied to a local so a listener removed between the check and the
            // call cannot cause a null invocation.
            var handler = Closed;
            if (handler != null) handler(buttonType, enemyInfo);
        }
    }
}
