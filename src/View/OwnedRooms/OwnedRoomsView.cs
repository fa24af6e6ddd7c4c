/*
 * Drives a room-browser window with tabs for own maps, creative rooms and survival rooms, plus a
 * room-creation panel. Tab clicks and the refresh button go through OnStateSet, which updates the
 * tab highlights, the refresh button and which panel is visible, then raises StateSet so a
 * listener can fetch data and pass it back through SetListsContent. Clicks on items in the three
 * filtered lists or in the own-maps list are all forwarded unchanged as ItemClicked. SetListsState
 * must run before SetListsContent is called with ByLikes, because the first list starts out
 * registered under Friends.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.View.OwnedRooms;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Windows;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.OwnedRooms
{
    public class OwnedRoomsView : OffsettableView, IOwnedRoomsView
    {
        /// <summary>
        /// Maps each filter to the list that shows it; SetListsState re-keys the first list, so the
        /// keys can change after construction.
        /// </summary>
        private readonly Dictionary<OwnedRoomsFilter, IOwnedRoomsItemsList<IOwnedRoomsListItem>> _lists;

        /// <summary>
        /// Tab buttons keyed by the state each one selects; Create has no tab, so no tab is
        /// highlighted in that state.
        /// </summary>
        private readonly Dictionary<OwnedRoomWindowState, UIButtonAdv> _tabs;

        [Specify("Background/TopStrip/BackButton")]
        private UIButtonAdv _backButton;

        [Specify("Background")]
        private UISprite _background;

        /// <summary>
        /// Last state applied by SetState; the refresh button uses it to request the same content
        /// again.
        /// </summary>
        private OwnedRoomWindowState _currentState;

        [Specify("Background/InnerBackground/CreatePartial")]
        private ICreateOwnedRoomPartialView _createOwnedRoomPartialView;

        [Specify("Background/Tabs/CreativeButton")]
        private UIButtonAdv _creativeButton;

        [Specify("Background/InnerBackground/Lists/FirstList")]
        private IOwnedRoomsItemsList<IOwnedRoomsListItem> _firstRoomsList;

        [Specify("Background/InnerBackground")]
        private UISprite _innerBackground;

        [Specify("Background/TopStrip/Label")]
        private UILabel _label;

        [Specify("Background/InnerBackground/Lists")]
        private GameObject _listsParent;

        [Specify("Background/Tabs/OwnMapsButton")]
        private UIButtonAdv _ownMapsButton;

        [Specify("Background/InnerBackground/OwnMapsPartial")]
        private IOwnMapsPartialView _ownMapsPartialView;

        [Specify("Background/TopStrip/RefreshButton")]
        private UIButtonAdv _refreshButton;

        [Specify("Background/InnerBackground/Lists/SecondList")]
        private IOwnedRoomsItemsList<IOwnedRoomsListItem> _secondRoomsList;

        [Specify("Background/Tabs/SurvivalButton")]
        private UIButtonAdv _survivalButton;

        [Specify("Background/InnerBackground/Lists/ThirdList")]
        private IOwnedRoomsItemsList<IOwnedRoomsListItem> _thirdRoomsList;

        [Specify]
        private UISprite _widget;

        public event Action<protocol.pRoom, OwnedRoomsAction> ItemClicked;

        public event Action<OwnedRoomWindowState> StateSet;

        public ICreateOwnedRoomPartialView CreateOwnedRoomPartialView
        {
            get { return _createOwnedRoomPartialView; }
        }

        public IOwnMapsPartialView OwnMapsPartialView
        {
            get { return _ownMapsPartialView; }
        }

        public OwnedRoomsView(
            [Resource("Prefabs/View/OwnedRooms/OwnedRooms", ScenePath = "UI Root/MainMenu")]
            TestableGameObject obj, IUIRootInheritor uiRootInheritor,
            ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            // The [Specify] fields are used here without being assigned, so they are already
            // filled when this body runs.
            _widget.SetAnchor(uiRootInheritor.Transform);
            _tabs = new Dictionary<OwnedRoomWindowState, UIButtonAdv>
            {
                {OwnedRoomWindowState.OwnMaps, _ownMapsButton},
                {OwnedRoomWindowState.Creative, _creativeButton},
                {OwnedRoomWindowState.Survival, _survivalButton}
            };
            _lists = new Dictionary<OwnedRoomsFilter, IOwnedRoomsItemsList<IOwnedRoomsListItem>>
            {
                {OwnedRoomsFilter.Friends, _firstRoomsList},
                {OwnedRoomsFilter.ByOnline, _secondRoomsList},
                {OwnedRoomsFilter.Newest, _thirdRoomsList}
            };

            // Each list, and the own-maps list below, sends its clicks to the same handler, so the
            // caller sees one ItemClicked event whichever list was clicked.
            foreach (var list in _lists.Values)
                list.Clicked += ListOnClicked;

            _ownMapsPartialView.List.Clicked += ListOnClicked;
            foreach (var kv in _tabs)
            {
                // The copy gives each lambda its own key, so every tab sets its own state however
                // the loop variable is scoped.
                var button = kv;
                kv.Value.Clicked += () => { OnStateSet(button.Key); };
            }

            _backButton.Clicked += OnEscapePressed;
            _refreshButton.Clicked += RefreshButtonOnClicked;

            // A click on either background closes any open drop-downs in the creation panel.
            UIEventListener.Get(_background.gameObject).onClick += go => { BackgroundOnClick(); };
            UIEventListener.Get(_innerBackground.gameObject).onClick += go => { BackgroundOnClick(); };
        }

        public void SetListsContent(IOwnedRoomsItemsListViewModel roomItemsModel, OwnedRoomsFilter filter)
        {
            // OwnMaps has no entry in _lists and goes to its own panel. Any other filter must be a
            // key of _lists, or the indexer throws KeyNotFoundException; for example, ByLikes
            // throws before SetListsState(false) has run.
            if (filter == OwnedRoomsFilter.OwnMaps)
                _ownMapsPartialView.SetContents(roomItemsModel);
            else
                _lists[filter].Initialize(roomItemsModel, true);
        }

        public void SetListsState(bool friendsListEnabled)
        {
            // Both keys are removed before the Add, so the Add cannot hit a duplicate key.
            // Afterwards the first list is under exactly one of Friends or ByLikes, and ClearLists
            // and SetListsContent follow that key.
            _lists.Remove(OwnedRoomsFilter.ByLikes);
            _lists.Remove(OwnedRoomsFilter.Friends);
            _lists.Add(friendsListEnabled ? OwnedRoomsFilter.Friends : OwnedRoomsFilter.ByLikes, _firstRoomsList);
        }

        public void SetState(OwnedRoomWindowState state)
        {
            _currentState = state;
            foreach (var tab in _tabs)
                tab.Value.SetSelectedState(tab.Key == state);

            // Refresh is turned off while a room is being created and turned on for the three list
            // tabs.
            switch (state)
            {
                case OwnedRoomWindowState.Create:
                    _refreshButton.Enabled = false;
                    break;
                case OwnedRoomWindowState.Creative:
                case OwnedRoomWindowState.Survival:
                case OwnedRoomWindowState.OwnMaps:
                    _refreshButton.Enabled = true;
                    break;
                default:
                    // An unknown state is logged instead of thrown, so the steps below still run
                    // and leave both panels closed and the lists hidden.
                    SLogger.LogException(new ArgumentOutOfRangeException("state", state, null));
                    break;
            }

            // Both panels close on every state change, so a caller that wants one open must show
            // it afterwards, as ShowCreateRoomWindow does.
            _createOwnedRoomPartialView.Close();
            _ownMapsPartialView.Close();
            // The filtered lists are visible only on the Creative and Survival tabs.
            _listsParent.SetActive(state == OwnedRoomWindowState.Creative || state == OwnedRoomWindowState.Survival);
        }

        public void ShowCreateRoomWindow(protocol.pRoom room, bool edit)
        {
            // SetState must come first, because it closes the creation panel that Show then opens.
            SetState(OwnedRoomWindowState.Create);
            _createOwnedRoomPartialView.Show(room, edit);
        }

        public void ShowOwnMapsPartial()
        {
            // Only opens the panel; the state, tab highlight and refresh button are left
            // unchanged.
            _ownMapsPartialView.Show();
        }

        public override void Show()
        {
            // Returns every list's items before showing, so content from an earlier opening is not
            // displayed.
            ClearLists();
            base.Show();
        }

        private void ListOnClicked(protocol.pRoom pRoom, OwnedRoomsAction ownedRoomsAction)
        {
            OnItemClicked(pRoom, ownedRoomsAction);
        }

        private void RefreshButtonOnClicked()
        {
            // Empties the lists, then applies the current state again and raises StateSet so the
            // listener reloads the same tab.
            ClearLists();
            OnStateSet(_currentState);
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
        {
            // Only the root widget is returned as an anchor, whatever the direction.
            return new List<OriginalAnchor>
            {
                new OriginalAnchor(_widget)
            };
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.OwnedRooms.Name;
            _creativeButton.Label.text = LangResources.Common.CreativeMode;
            _survivalButton.Label.text = LangResources.Common.SingleplayerSurvivalMode;
            _ownMapsButton.Label.text = LangResources.OwnedRooms.MyMaps;
            _refreshButton.Label.text = LangResources.Common.Refresh;
        }

        private void BackgroundOnClick()
        {
            _createOwnedRoomPartialView.CloseDropDowns(null);
        }

        private void ClearLists()
        {
            // PutAll runs on each list currently in _lists; after SetListsState, the first list is
            // reached under its new key.
            foreach (var list in _lists)
                list.Value.PutAll();
        }

        private void OnItemClicked(protocol.pRoom room, OwnedRoomsAction action)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave a null to invoke.
            var handler = ItemClicked;
            if (handler != null) handler(room, action);
        }

        private void OnStateSet(OwnedRoomWindowState state)
        {
            // The state is applied locally before listeners are notified, so they see the view
            // already switched.
            SetState(state);
            var handler = StateSet;
            if (handler != null) handler(state);
        }
    }
}
