/*
 * Runs the skin selection screen. A drop-down lists skin packs and a list shows the chosen pack's
 * skins. Owned skins can be selected, and packs or single skins can be bought with coins. Show
 * works out which pack to display, builds the drop-down and fills the list through UpdateView,
 * which keeps the pack in _lastSkinPack for later redraws. Purchases go through a confirmation
 * dialog, then Exchange, then the store service's success or failure events; a low balance leads
 * to the insufficient-funds dialog and possibly to NeedMoreCoins. A normal close first saves a
 * changed selection through the options service, then raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Spinner;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Enums;
using Planet.Enums.Store;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Model.Store;
using Planet.Scripts.Enums.View;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.Service.Store;
using Planet.Tools;
using Planet.View;
using Planet.View.Factory;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.Store.SkinList;
using Planet.View.Store.SkinList.SkinListDropDown.SkinListDropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using protocol;
using UnityEngine;

namespace Planet.Controller.Store.SkinList
{
    internal class SkinListController : InteractableViewController, ISkinListController
    {
        /// <summary>
        /// Raised from OnClosed with two values: whether the player left to get more coins, and the
        /// item that led there. The item is null when none was involved.
        /// </summary>
        public event Action<bool, IExchangeStoreItem> Closed;
        private readonly Planet.Model.Options.IAccount _account;
        private readonly IAtlasResources _atlasResources;
        private readonly IBuySkinItemWindowController _buySkinItemWindowController;
        private readonly IBuyStoreItemWindowController _buyStoreItemWindowController;
        private readonly IConnectionManager _connectionService;
        private readonly IOptionsService _optionsService;
        private readonly IPoolableFactory<ISkinListDropDownItem> _skinListDropDownItemFactory;
        private readonly IPoolableFactory<ISkinListItem> _skinListItemFactory;
        private readonly ISkinService _skinService;
        private readonly ISpinnerController _spinnerController;
        private readonly IStoreService _storeService;
        private readonly ISkinListView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Cleared on each Show, set by NeedMoreCoins and reported through Closed.
        /// </summary>
        private bool _coinsClicked;
        /// <summary>
        /// The item passed to NeedMoreCoins; it is cleared right after Closed is raised.
        /// </summary>
        private IExchangeStoreItem _lastSkin;
        /// <summary>
        /// The pack the list currently shows. Account updates, exchange success and the buy-pack
        /// button all redraw or buy this pack.
        /// </summary>
        private IExchangeStoreItem _lastSkinPack;
        /// <summary>
        /// The skin highlighted in the list. It can differ from the account's skin until a normal
        /// Close saves it through UpdateSkin.
        /// </summary>
        private long _selectedSkinId;
        private IExchangeStoreItem _insufficientFundsExchange;

        public SkinListController(ISkinListView view, IViewStack viewStack, Planet.Model.Options.IAccount account, IStoreService storeService, 
                                IPoolableFactory<ISkinListDropDownItem> skinListDropDownItemFactory, 
                                IPoolableFactory<ISkinListItem> skinListItemFactory,
                                IBuySkinItemWindowController buySkinItemWindowController, 
                                ISpinnerController spinnerController, 
                                IWindowsService windowsService,
                                IBuyStoreItemWindowController buyStoreItemWindowController,
                                IOptionsService optionsService, ISkinService skinService, IAtlasResources atlasResources, IConnectionManager connectionService, Service.Localization.ILocalizationService localizationService,
                                IAdsToolsController adsToolsController)
                                : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _account = account;
            _storeService = storeService;
            _skinListDropDownItemFactory = skinListDropDownItemFactory;
            _skinListItemFactory = skinListItemFactory;
            _buySkinItemWindowController = buySkinItemWindowController;
            _spinnerController = spinnerController;
            _windowsService = windowsService;
            _buyStoreItemWindowController = buyStoreItemWindowController;
            _optionsService = optionsService;
            _skinService = skinService;
            _atlasResources = atlasResources;
            _connectionService = connectionService;
            // These account and store events arrive whether or not the screen is open; only
            // AccountOnUpdated checks _view.IsShown.
            _account.Updated += AccountOnUpdated;
            _view.MoreCoinsButtonClicked += ViewOnMoreCoinsButtonClicked;
            _view.BuySkinPackButtonClicked += ViewOnBuySkinPackButtonClicked;
            _view.DropDownItemClicked += ViewOnDropDownItemClicked;
            _storeService.ExchangeFailed += StoreServiceOnExchangeFailed;
            _storeService.ExchangeSuccess += StoreServiceOnExchangeSuccess;
            localizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;
        }

        /// <summary>
        /// Starts a visit: the selection is reset to the account's current skin and the coins flag
        /// is cleared. When showMoreCoinsButton is false, the screen enters registration mode and
        /// the given pack is replaced by the default pack.
        /// </summary>
        public void Show(IExchangeStoreItem skinPack, bool showMoreCoinsButton)
        {
            _selectedSkinId = _account.Skin;
            _coinsClicked = false;
            if (!showMoreCoinsButton)
            {
                skinPack = _storeService.DefaultSkinPack;
            }
            _view.EnableRegistrationMode(!showMoreCoinsButton);
            // This is separate from registration mode: the button is also disabled whenever the
            // coins store is not ready.
            if (!_storeService.CoinsStoreReady)
            {
                _view.DisableMoreCoinsButton();
            }
            // The drop-down is rebuilt on every Show, so its owned counts reflect the latest
            // Purchased flags.
            InitializeDropDown();
            ShowView();
            UpdateView(skinPack);
            // Clears the back-button label; the parameterless overload sets it again right after
            // this returns.
            _view.SetBackButtonLabelText(string.Empty, false);
            // Paired with ProcessSpinnerInterrupt(true) in GoBack, which runs when the screen
            // closes normally.
            _connectionService.ProcessSpinnerInterrupt(false);
        }

        /// <summary>
        /// Opens on the pack that contains the skin stored in the options and then labels the back
        /// button Done. The label's second argument is true only in registration mode.
        /// </summary>
        public void Show(bool showMoreCoinsButton = true)
        {
            Show(_skinService.GetSkinPackBySkinId(_optionsService.Options.Skin), showMoreCoinsButton);
            _view.SetBackButtonLabelText(LangResources.Common.Done, !showMoreCoinsButton);
        }

        /// <summary>
        /// Opens the screen on a given item. A pack opens the pack buy dialog; a skin opens the
        /// single-skin dialog, and the list shows the pack that contains that skin. A null item
        /// falls back to the pack of the current options skin.
        /// </summary>
        public void Show(IExchangeStoreItem exchangeStoreItem)
        {
            if (exchangeStoreItem != null)
            {
                IExchangeStoreItem skinPackToShow;
                switch (exchangeStoreItem.Type)
                {
                    case ClientExchangeType.SkinPack:
                        skinPackToShow = exchangeStoreItem;
                        ShowBuySkinPackWindow(skinPackToShow);
                        break;
                    case ClientExchangeType.Skin:
                        skinPackToShow = _skinService.GetSkinPackBySkinId(exchangeStoreItem.Id);
                        ShowBuySkinItemWindow(exchangeStoreItem, _skinService.GetSkinTextureBySkinId(exchangeStoreItem.Id));
                        break;
                    default:
                        // Any other type is logged and handled like a null item. The return skips
                        // the Show below, since skinPackToShow was never assigned on this path.
                        SLogger.LogError(SLogger.LogComponents.Store, "Provided exchange isn't skinpack or skin!");
                        Show(showMoreCoinsButton: true);
                        return;
                }
                // Runs after the buy dialog was opened and its Closed handler subscribed, so the
                // list appears behind the dialog on the item's pack.
                Show(skinPackToShow, showMoreCoinsButton: true);
            }
            else
            {
                Show(showMoreCoinsButton: true);
            }
        }

        /// <summary>
        /// A forced close skips saving the skin and does not raise Closed. Otherwise a changed
        /// selection is saved first, and the screen closes only when ChangeSkinSucceeded arrives;
        /// an unchanged selection closes at once through GoBack. Skin textures are unloaded in
        /// every case, even while a save is still pending.
        /// </summary>
        public override void Close(bool forcibly = false)
        {
            if (forcibly)
            {
                base.Close(forcibly: true);
            }
            else if (_account.Skin != _selectedSkinId)
            {
                UpdateSkin(_selectedSkinId);
            }
            else
            {
                GoBack();
            }
            _skinService.UnloadSkinTextures();
        }

        /// <summary>
        /// Redraws the last pack so the coin balance and purchased states follow account changes;
        /// nothing happens while the screen is hidden.
        /// </summary>
        private void AccountOnUpdated()
        {
            if (_view.IsShown)
            {
                UpdateView(_lastSkinPack);
            }
        }

        /// <summary>
        /// Restarts the item animations that ShowBuySkinItemWindow paused. Positive buys the skin
        /// stored in the dialog's Model; any button other than Positive or Negative throws, Neutral
        /// included.
        /// </summary>
        private void BuySkinItemWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            foreach (ISkinListItem item in _skinListItemFactory)
            {
                item.SetAnimationState(true);
            }
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    IExchangeStoreItem exchange = _buySkinItemWindowController.Model;
                    Exchange(exchange);
                    break;
                case WindowButtonType.Negative: break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        /// <summary>
        /// Positive buys _lastSkinPack. The dialog was opened for that same pack, either by the
        /// buy-pack button or by Show(exchangeStoreItem), which lists the pack right after opening
        /// the dialog.
        /// </summary>
        private void BuyStoreItemWindowControllerOnClosed(WindowButtonType buttonType)
        {
            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    Exchange(_lastSkinPack);
                    break;
                case WindowButtonType.Negative:
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("buttonType", buttonType, null);
            }
        }

        /// <summary>
        /// Rebuilds only the drop-down after a language change; the skin list is not redrawn here.
        /// </summary>
        private void LocalizationServiceOnLocalizationChanged()
        {
            InitializeDropDown();
        }

        /// <summary>
        /// Hides the spinner and shows an error, but the screen stays open. A later Close still
        /// finds the account skin different from _selectedSkinId and tries to save again.
        /// </summary>
        private void OptionsServiceOnUpdateUserAccountFailed(ActionError actionError)
        {
            _spinnerController.Close(SpinnerPriority.None);
            _windowsService.MessageWindowController.ShowBadRequestMessage();
            // These handlers stay subscribed after a failure; a later UpdateSkin does not add them a
            // second time.
            SLogger.LogWarning(SLogger.LogComponents.Store, ()=> $"OptionsServiceOnChangeSkinFailed: {actionError}");
        }

        /// <summary>
        /// Finishes the close that Close put off while the skin change was pending.
        /// </summary>
        private void OptionsServiceOnChangeSkinSucceeded()
        {
            GoBack();
        }

        /// <summary>
        /// Only LowBalanceForExchange leads to the insufficient-funds dialog; every other error
        /// shows the generic bad-request message.
        /// </summary>
        private void StoreServiceOnExchangeFailed(IExchangeStoreItem exchangeStoreItem, ActionError actionError, int availableInventorySpace)
        {
            _spinnerController.Close(SpinnerPriority.None);
            switch (actionError)
            {
                case ActionError.LowBalanceForExchange:
                    ShowInsufficientFundsDialog(exchangeStoreItem);
                    break;
                default:
                    _windowsService.MessageWindowController.ShowBadRequestMessage();
                    break;
            }
        }

        /// <summary>
        /// A bought skin becomes the selection, so the next normal close saves it; a bought pack
        /// leaves the selection unchanged. The drop-down counts and the list are rebuilt to show
        /// the new ownership.
        /// </summary>
        private void StoreServiceOnExchangeSuccess(IExchangeStoreItem exchangeStoreItem)
        {
            _spinnerController.Close(SpinnerPriority.None);
            if (exchangeStoreItem.Type == ClientExchangeType.Skin)
            {
                _selectedSkinId = exchangeStoreItem.Id;
            }
            InitializeDropDown();
            UpdateView(_lastSkinPack);
        }

        private void ViewOnBuySkinPackButtonClicked()
        {
            ShowBuySkinPackWindow(_lastSkinPack);
        }

        private void ViewOnDropDownItemClicked(IExchangeStoreItem skinPack)
        {
            // Picking a pack from the drop-down always asks the view to reset, even when the same
            // pack is picked again.
            UpdateView(skinPack, reset: true);
        }

        private void ViewOnMoreCoinsButtonClicked()
        {
            // Asks for more coins without a specific item, so Closed reports null as the item.
            NeedMoreCoins(exchange: null);
        }

        /// <summary>
        /// Positive on the insufficient-funds dialog leaves for more coins and carries along the
        /// item that could not be afforded.
        /// </summary>
        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType, IExchangeStoreItem exchange)
        {
            _connectionService.UserActivity();
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    NeedMoreCoins(exchange);
                    break;
                case WindowButtonType.Negative: break;
                case WindowButtonType.Neutral: break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        /// <summary>
        /// The balance is checked locally before any request is made. For example, with 120 coins
        /// and a cost of 150, the insufficient-funds dialog opens and nothing is sent; with 150
        /// coins and a cost of 150, the spinner opens and one unit is exchanged. The server can
        /// still refuse, which arrives through StoreServiceOnExchangeFailed.
        /// </summary>
        private void Exchange(IExchangeStoreItem exchangeStoreItem)
        {
            _connectionService.UserActivity();
            if (_account.Coins >= exchangeStoreItem.Cost)
            {
                _spinnerController.Show(WaitingType.None, 3, SpinnerPriority.None);
                _storeService.Exchange(exchangeStoreItem.Id, 1);
            }
            else
            {
                ShowInsufficientFundsDialog(exchangeStoreItem);
            }
        }

        /// <summary>
        /// Completes a normal close: it removes the skin-change handlers that UpdateSkin added,
        /// hides the spinner, closes through the base class and only then raises Closed.
        /// </summary>
        private void GoBack()
        {
            _connectionService.ProcessSpinnerInterrupt(true);
            _optionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;
            _optionsService.UpdateUserAccountFailed -= OptionsServiceOnUpdateUserAccountFailed;
            _spinnerController.Close(SpinnerPriority.None);
            base.Close();
            OnClosed(_coinsClicked);
        }

        /// <summary>
        /// Builds one drop-down item per pack, in the order of SkinsPacks.Values. The default pack,
        /// compared by reference, gets -1 for both counts; any other pack gets real numbers. For
        /// example, a pack of 8 skins with 3 purchased passes 3 owned and 8 total.
        /// </summary>
        private void InitializeDropDown()
        {
            List<IDropDownItem<IExchangeStoreItem>> itemsList = new List<IDropDownItem<IExchangeStoreItem>>();
            _skinListDropDownItemFactory.PutAll();
            foreach (IExchangeStoreItem skinPack in _skinService.SkinsPacks.Values)
            {
                ISkinListDropDownItem item = _skinListDropDownItemFactory.Create();
                List<IExchangeStoreItem> skinsBySkinPackId = _skinService.GetSkinsBySkinPackId(skinPack.Id);
                int totalSkinsCount = -1;
                int ownedSkinsCount = -1;
                if (skinPack != _storeService.DefaultSkinPack)
                {
                    totalSkinsCount = skinsBySkinPackId.Count;
                    ownedSkinsCount = skinsBySkinPackId.Count(i => i.Purchased);
                }
                item.Initialize(_view.DropDownTransform, skinPack, ownedSkinsCount, totalSkinsCount);
                itemsList.Add(item);
            }
            _view.SetDropDownListItems(itemsList);
        }

        /// <summary>
        /// An owned skin is only selected locally, and the account changes on close. An unowned
        /// skin opens the buy dialog with the texture captured when the list was built.
        /// </summary>
        private void ItemOnClicked(ISkinListItem item, Texture skinPackTexture)
        {
            _connectionService.UserActivity();
            if (item.Purchased)
            {
                _selectedSkinId = item.Model.Id;
                _view.SetSelectedItem(item);
            }
            else
            {
                ShowBuySkinItemWindow(item.Model, skinPackTexture);
            }
        }

        /// <summary>
        /// Closes normally rather than forcibly, so a changed selection is still saved before
        /// Closed reports the coins request.
        /// </summary>
        private void NeedMoreCoins(IExchangeStoreItem exchange)
        {
            _coinsClicked = true;
            _lastSkin = exchange;
            Close(forcibly: false);
        }

        private void OnClosed(bool isMoreCoinsClicked)
        {
            // The handler is copied to a local, so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            var handler = Closed;
            if (handler != null) handler(isMoreCoinsClicked, _lastSkin);
            _lastSkin = null;
        }

        /// <summary>
        /// Pauses every list item's animation while the dialog is open;
        /// BuySkinItemWindowControllerOnClosed restarts them.
        /// </summary>
        private void ShowBuySkinItemWindow(IExchangeStoreItem item, Texture skinTexture)
        {
            _connectionService.UserActivity();
            foreach (ISkinListItem skinListItem in _skinListItemFactory)
            {
                skinListItem.SetAnimationState(false);
            }
            _buySkinItemWindowController.Show(item, skinTexture);
            // Subscribing replaces the dialog's earlier handler, so a Positive answer runs the
            // exchange once.
            _buySkinItemWindowController.Closed += BuySkinItemWindowControllerOnClosed;
        }

        private void ShowBuySkinPackWindow(IExchangeStoreItem skinPack)
        {
            _connectionService.UserActivity();
            _buyStoreItemWindowController.Show(skinPack);
            // A Positive answer from this dialog is handled in
            // BuyStoreItemWindowControllerOnClosed.
            _buyStoreItemWindowController.Closed += BuyStoreItemWindowControllerOnClosed;
        }

        private void ShowInsufficientFundsDialog(IExchangeStoreItem exchange)
        {
            _connectionService.UserActivity();
            _windowsService.DialogWindowController.ShowInsufficientFundsMessage();
            // The item is kept so it can be passed on to NeedMoreCoins. The handler removes itself
            // when the shared dialog closes.
            _insufficientFundsExchange = exchange;
            _windowsService.DialogWindowController.Closed += InsufficientFundsDialogOnClosed;
        }

        private void InsufficientFundsDialogOnClosed(WindowButtonType windowButtonType)
        {
            // Unsubscribes first, so this handler reacts to only one close of the shared dialog;
            // then it passes on the stored item.
            _windowsService.DialogWindowController.Closed -= InsufficientFundsDialogOnClosed;
            DialogWindowControllerOnClosed(windowButtonType, _insufficientFundsExchange);
        }

        private void UpdateSkin(long skinId)
        {
            // The spinner stays up until ChangeSkinSucceeded or UpdateUserAccountFailed closes it.
            _spinnerController.Show(WaitingType.None, 3, SpinnerPriority.None);
            _optionsService.ChangeSkinSucceeded -= OptionsServiceOnChangeSkinSucceeded;
            _optionsService.UpdateUserAccountFailed -= OptionsServiceOnUpdateUserAccountFailed;
            _optionsService.ChangeSkinSucceeded += OptionsServiceOnChangeSkinSucceeded;
            _optionsService.UpdateUserAccountFailed += OptionsServiceOnUpdateUserAccountFailed;
            // The handlers are attached before ChangeSkin is called, so a result raised during the
            // call itself is still received.
            _optionsService.ChangeSkin(skinId);
        }

        /// <summary>
        /// A null pack leaves the view unchanged. The view's reset flag is true when requested or
        /// when the pack differs from the last one; for example, an account update redraws the same
        /// pack without a reset.
        /// </summary>
        private void UpdateView(IExchangeStoreItem skinPack, bool reset = false)
        {
            _connectionService.UserActivity();
            if (skinPack == null)
            {
                return;
            }
            // All pooled items are returned before the list is rebuilt. Returning an item drops
            // its click handler.
            _skinListItemFactory.PutAll();
            List<ISkinListItem> list = new List<ISkinListItem>();
            List<IExchangeStoreItem> listSkins = _skinService.Skins[skinPack.Id];
            for (int i = 0; i < listSkins.Count; i++)
            {
                IExchangeStoreItem skin = listSkins[i];
                ISkinListItem item = _skinListItemFactory.Create();
                Texture skinTexture = _skinService.GetSkinTextureBySkinId(skin.Id);
                item.Initialize(_view.ItemsTransform, skinTexture, skin);
                // The item and texture are declared inside the loop, so each lambda captures its
                // own pair and each click reports the item that was clicked.
                item.Clicked += () => { ItemOnClicked(item, skinTexture); };
                list.Add(item);
            }
            _view.Update(_account.Coins, skinPack, list, _selectedSkinId, reset || (_lastSkinPack != skinPack));
            // Updated after the view call, so the comparison above used the previous pack.
            _lastSkinPack = skinPack;
        }
    }
}
