/*
 * Wires the chunk list's row events and its own buttons into events for its controller, and binds
 * the prefab's chunk list as the base class's ItemsList. The rows' change-title and remove events
 * pass through with their bool unchanged. RemoveRentClicked is also raised by the remove-expired
 * button, with the whole list of expired chunks. Initialize sets the sharing check box from the
 * model before the base class subscribes to and fills the list. IsSharingChunksWithFriends reads
 * the check box at the moment it is asked, so a change by the player needs no event. Renewing all
 * comes from the base class's ActionButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.RentChunk;
using Planet.Model.View.Game.Windows.ListWindows.RentedChunksListWindow;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Windows.ListWindows;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Windows.RentedChunksListWindow
{
    /// <summary>
    /// Window listing the player's rented chunks. The action button renews them all; another
    /// button rents a new one and a third removes every expired one. A check box tells whether
    /// the chunks are shared with friends. The rows' buttons and taps are handed on.
    /// </summary>
    public class RentedChunksListWindowView : ListWindowView<IChunkListItem, IRentedChunksListWindowViewModel>, IRentedChunksListWindowView
    {
        [Specify("Background/ItemsList")]
        private IChunksListItemsList _itemsList;

        [Specify("Background/RentChunkButton")]
        private UIButtonAdv _rentChunkButton;

        [Specify("Background/RemoveExpiredButton")]
        private UIButtonAdv _removeExpiredButton;

        [Specify("Background/ShareWithFriends")]
        private UIToggle _shareWithFriendsToggle;

        [Specify("Background/ShareWithFriends/Label")]
        private UILabel _shareWithFriendsLabel;

        [Specify]
        private UIWidget _widget;

        public RentedChunksListWindowView([Resource("Prefabs/View/Game/Windows/RentedChunksListWindow", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetAnchor(uiRootInheritor.Transform);
            _rentChunkButton.Clicked += OnRentChunkButtonClicked;
            _removeExpiredButton.Clicked += RemoveExpiredButtonOnClicked;
            // These lambdas read the event fields when they run, not when they are subscribed, so
            // handlers added to this view later are still reached.
            _itemsList.ChangeTitleClicked += (chunk, canBeUsed) => Raise(ChangeTitleClicked, chunk, canBeUsed);
            _itemsList.RemoveRentClicked += (chunks, canBeUsed) => Raise(RemoveRentClicked, chunks, canBeUsed);
            _itemsList.RenewRentClicked += chunk => { var handler = RenewRentClicked; if (handler != null) handler(chunk); };
        }

        public event Action<IRentedChunk, bool> ChangeTitleClicked;

        public event Action<IRentedChunk> ItemClicked;

        public event Action<List<IRentedChunk>, bool> RemoveRentClicked;

        public event Action<IRentedChunk> RenewRentClicked;

        public event Action RentChunkButtonClicked;

        public bool IsSharingChunksWithFriends
        {
            get { return _shareWithFriendsToggle.value; }
        }

        protected override IItemsList<IChunkListItem, IRentedChunksListWindowViewModel> ItemsList
        {
            get { return _itemsList; }
        }

        /// <summary>
        /// The check box starts from the model's sharing state.
        /// </summary>
        public override void Initialize(IRentedChunksListWindowViewModel viewModel)
        {
            // The check box is only written here; a change the player makes is not written back to
            // the model and can be read only through IsSharingChunksWithFriends.
            _shareWithFriendsToggle.value = viewModel.IsSharingChunksWithFriends;
            base.Initialize(viewModel);
        }

        protected override void OnItemClicked(IChunkListItem item)
        {
            var rentedChunk = item.GetValue<IRentedChunk>();
            var handler = ItemClicked;
            if (rentedChunk != null && handler != null) handler(rentedChunk);
        }

        protected override void UpdateLocalization()
        {
            Label.text = LangResources.ChunkRent.ChunkList;
            ActionButton.Label.text = LangResources.ChunkRent.RentAll;
            _rentChunkButton.Label.text = LangResources.ChunkRent.RentChunk;
            _removeExpiredButton.Label.text = LangResources.ChunkRent.CleanupExpired;
            _shareWithFriendsLabel.text = LangResources.ChunkRent.ShareChunksWithFriends;
        }

        /// <summary>
        /// Taking the handler as a parameter gives the same snapshot as the local copies elsewhere:
        /// the null check and the call see the same delegate.
        /// </summary>
        private static void Raise<T1, T2>(Action<T1, T2> handler, T1 first, T2 second)
        {
            if (handler != null) handler(first, second);
        }

        /// <summary>
        /// Every chunk whose rent has run out is removed at once; with none, the controller is
        /// told the removal cannot be used.
        /// </summary>
        private void RemoveExpiredButtonOnClicked()
        {
            var model = ItemsList.Model;
            // Each model item's Second is the row's value; values that are not IRentedChunk are
            // skipped, and a chunk counts as expired when TimeLeft is zero or negative. For
            // example, chunks with 2 days, 0 and −1 hour left give the last two and true. With no
            // model, the event gets an empty list and false.
            var expired = model == null
                ? new List<IRentedChunk>()
                : model.Items.Select(item => item.Second).OfType<IRentedChunk>().Where(chunk => chunk.TimeLeft.Ticks <= 0).ToList();
            Raise(RemoveRentClicked, expired, expired.Count > 0);
        }

        private void OnRentChunkButtonClicked()
        {
            var handler = RentChunkButtonClicked;
            if (handler != null) handler();
        }
    }
}
