/*
 * A thin window over the shared list window: it binds its prefab's players list as the base
 * class's ItemsList, anchors itself to the UI root and turns the base class's hooks into its own
 * events. Show raises RequestPlayersList only after the base class has shown the window, so
 * whoever fills the list runs on every opening. A tapped row is turned into the EnemyInfo it
 * carries. The action button's event comes from the base class.
 */
using System;
using Planet.Enums;
using Planet.Model.Network.Multiplayer;
using Planet.Model.View.Game.Windows.ListWindows.PlayersListWindow;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem.IconListItem;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Windows.ListWindows.PlayersListWindowView
{
    /// <summary>
    /// Window listing the players on the map. Each showing asks for a fresh list; the action
    /// button refreshes it and a second button goes to the friends window. Tapping a player hands
    /// on that player's info.
    /// </summary>
    public class PlayersListWindowView : ListWindowView<IIconListItem, IPlayersListWindowViewModel>, IPlayersListWindowView
    {
        /// <summary>
        /// The base class reaches this list only through the ItemsList override, so Initialize,
        /// Refresh, ResetPosition and Release all act on it.
        /// </summary>
        [Specify("Background/ItemsList")]
        private IPlayersListItemsList _itemsList;

        [Specify("Background/GoToFriendsButton")]
        private UIButtonAdv _goToFriendsButton;

        [Specify]
        private UIWidget _widget;

        public PlayersListWindowView([Resource("Prefabs/View/Game/Windows/PlayersListWindow", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetAnchor(uiRootInheritor.Transform);
            _goToFriendsButton.Clicked += OnGoToFriendsClicked;
        }

        public event Action RequestPlayersList;

        public event Action<EnemyInfo> ItemClicked;

        public event Action GoToFriendsClicked;

        protected override IItemsList<IIconListItem, IPlayersListWindowViewModel> ItemsList
        {
            get { return _itemsList; }
        }

        public override void Show()
        {
            base.Show();
            var handler = RequestPlayersList;
            if (handler != null) handler();
        }

        protected override void OnItemClicked(IIconListItem item)
        {
            // Nothing is raised when the row carries no EnemyInfo or when nobody listens.
            var enemyInfo = item.GetValue<EnemyInfo>();
            var handler = ItemClicked;
            if (enemyInfo != null && handler != null) handler(enemyInfo);
        }

        protected override void UpdateLocalization()
        {
            // The title and the action button belong to the base prefab and are reached through
            // the protected Label and ActionButton.
            Label.text = LangResources.Common.PlayersList;
            ActionButton.Label.text = LangResources.Common.Refresh;
            _goToFriendsButton.Label.text = LangResources.Friendship.Friends;
        }

        private void OnGoToFriendsClicked()
        {
            var handler = GoToFriendsClicked;
            if (handler != null) handler();
        }
    }
}
