/*
 * The view reports taps on the create button as CreateButtonClicked and passes the list model
 * straight to the list it holds. It exposes that list through List, so callers can reach the rows
 * without going through the view.
 */
using System;
using Planet.Enums;
using Planet.Model.View.OwnedRooms;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;

namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// Part of the owned-rooms window listing the player's own maps, with a button to create one
    /// more.
    /// </summary>
    public class OwnMapsPartialView : View, IOwnMapsPartialView
    {
        [Specify("List")]
        private IOwnedRoomsItemsList<IOwnMapsListItem> _list;

        [Specify("CreateButton")]
        private UIButtonAdv _createButton;

        public OwnMapsPartialView(TestableGameObject obj, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _createButton.Clicked += OnCreateButtonClicked;
        }

        public event Action CreateButtonClicked;

        public IOwnedRoomsItemsList<IOwnMapsListItem> List
        {
            get { return _list; }
        }

        public void SetContents(IOwnedRoomsItemsListViewModel model)
        {
            _list.Initialize(model, true);
        }

        protected override void UpdateLocalization()
        {
            _createButton.Label.text = LangResources.OwnedRooms.Create;
        }

        private void OnCreateButtonClicked()
        {
            // The handler is copied to a local variable first, so an unsubscribe between the null
            // check and the call cannot make the call fail.
            var handler = CreateButtonClicked;
            if (handler != null) handler();
        }
    }
}
