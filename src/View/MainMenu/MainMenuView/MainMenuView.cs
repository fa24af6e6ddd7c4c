/*
 * Builds the main menu screen. The constructor binds the menu buttons to OnButtonClicked, which
 * closes the language drop-down and forwards a MainMenuButtonType through ButtonClicked. The view
 * also hosts the map-select carousel: it raises Ready on the list panel's first geometry update
 * and Change whenever the panel's view height later differs, and a PageIndicator mirrors the
 * centered item. Initialize(IList<SystemLanguage>, SystemLanguage) fills the language drop-down,
 * and picks from it are reported through LocalizationChanged. Account text and the login and
 * logout controls are rebuilt from the stored session type on every Show and every localization
 * update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Ads;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.MainMenu.MapSelect;
using Planet.View.MainMenu.MapSelect.MapSelectListItem;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using LangResources = Planet.Enums.LangResources;

namespace Planet.View.MainMenu.MainMenuView
{
    /// <summary>
    /// Serves both the map-select contract (Items, List, Change, Ready, CenterOnChild) and the main
    /// menu contract, and leaves FBLoginButton, InviteButton and LogOutButton protected so
    /// subclasses can reconfigure them.
    /// </summary>
    public class MainMenuView :
        OffsettableView,
        IMainMenuView
    {
        #region NGUI Childs

        [Specify("Select/List/Items")]
        private UICenterOnChild _centerOnChild;

        [Specify("Select/List/Items")]
        private GameObject _items;

        [Specify("Select/List")]
        private UIScrollViewAdv _list;

        [Specify("Select/PageIndicator", CreateIfMissing = true)]
        private PageIndicator _pageIndicator;

        /// <summary>
        /// Holds the last seen vertical view size of the list panel, so Change is raised only when
        /// that size actually changes.
        /// </summary>
        private float _lastWidgetSize;

        [Specify("Account/AccountLabel")]
        private UILabel _accountLabel;

        [Specify("Buttons/ChangeServer")]
        private UIButtonAdv _changeServerButton;

        [Specify("Buttons/MoreCoins/CoinsLabel")]
        private UIButtonAdv _coinsLabelButton;

        [Specify("Buttons/Friendship")]
        private UIButtonAdv _friendshipButton;

        [Specify("Buttons/Friendship/Notification")]
        private UISprite _friendshipButtonNotification;

        [Specify("DropDown", CreateIfMissing = true)]
        private ColorDropDown<string> _languageDropDown;

        [Specify("Account/FBLoginButton")]
        protected UIButtonAdv FBLoginButton;

        [Specify("Account/LogOutButton/Icon")]
        private UISprite _logoutIcon;

        [Specify("Account/LogOutButton/Label")]
        private UILabel _logoutLabel;

        [Specify("Buttons/MoreCoins")]
        private UIButtonAdv _moreCoinsButton;

        [Specify("Buttons/Options")]
        private UIButtonAdv _optionsButton;

        [Specify("Buttons/QuestionMark")]
        private UIButtonAdv _questionMarkButton;

        [Specify("Buttons/Store")]
        private UIButtonAdv _storeButton;

        [Specify("Buttons/Tips")]
        private UIButtonAdv _tipsButton;

        [Specify("Buttons/InviteFriends")]
        protected UIButtonAdv InviteButton;

        [Specify("VersionLabel")]
        private UILabel _versionLabel;

        [Specify("Buttons/Bonus")]
        private UIButtonAdv _bonusButton;

#pragma warning disable 649
        /// <summary>
        /// The root widget is anchored to the UI root, is the only anchor the offset logic moves,
        /// and acts as a click target that closes the drop-down.
        /// </summary>
        [Specify] private UIWidget _widget;

        [Specify("Account/LogOutButton")]
        protected UIButtonAdv LogOutButton;
#pragma warning restore 649
#pragma warning restore 649

        #endregion

        /// <summary>
        /// Pool of drop-down rows; Initialize returns all of them with PutAll before creating new
        /// ones, so repeated calls reuse rows instead of piling them up.
        /// </summary>
        private readonly IPoolableFactory<IStringDropDownItem> _dropDownItemFactory;

        private readonly IOptions _options;

        public MainMenuView(
            [Resource("Prefabs/View/MainMenu/MainMenu", ScenePath = "UI Root/MainMenu")]
            TestableGameObject obj, IUIRootInheritor uiRootInheritor, IOptions options,
            IPoolableFactory<IStringDropDownItem> dropDownItemFactory, ILocalizationService localizationService) :
                base(obj, localizationService)
        {
            // Registers the one-shot geometry handler that later raises Ready.
            MapSelectConstructor();

            // The change-server button is wired only in debug builds; in any other build it is
            // disabled and never gets a handler.
            if (DeviceInfo.IsDebugBuild)
            {
                _changeServerButton.Clicked += () => { OnButtonClicked(MainMenuButtonType.ChangeServer); };
            }
            else
            {
                _changeServerButton.Enabled = false;
            }

            _options = options;
            _dropDownItemFactory = dropDownItemFactory;
            _widget.SetAnchor(uiRootInheritor.Transform);

            _optionsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Options);
            _friendshipButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Friendship);
            _moreCoinsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.MoreCoins);
            _coinsLabelButton.Clicked += () => OnButtonClicked(MainMenuButtonType.MoreCoins);
            _bonusButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Bonus);

            // The friendship button takes over the invite button's anchors before the invite
            // button is hidden, so it fills that slot.
            _friendshipButton.Background.SetAnchorAdvanced(InviteButton.Background.GetAnchorsAdvanced());
            InviteButton.gameObject.SetActive(false);

            // Creative-only builds drop the help button and stretch the tips label to the help
            // button's right edge. Survival-only builds drop tips and extend the version label's
            // right edge to the help button instead. Other builds keep both.
            if (Constants.IsCreativeOnlyBuild)
            {
                _tipsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Tips);
                _tipsButton.Label.rightAnchor.target = _questionMarkButton.Background.rightAnchor.target;
                _tipsButton.Label.rightAnchor.relative = _questionMarkButton.Background.rightAnchor.relative;
                _questionMarkButton.Enabled = false;
            }
            else if (Constants.IsSurvivalOnlyBuild)
            {
                _questionMarkButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Help);
                _tipsButton.Enabled = false;
                _versionLabel.rightAnchor.target = _questionMarkButton.Background.transform;
            }
            else
            {
                _tipsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Tips);
                _questionMarkButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Help);
            }

            InviteButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Invite);
            // Blanks the account label before raising the event; it stays empty until UpdateInfo
            // writes it again on the next Show or localization update.
            FBLoginButton.Clicked += () =>
            {
                _accountLabel.text = null;
                OnButtonClicked(MainMenuButtonType.FBLogin);
            };

            _accountLabel.text = null;
            LogOutButton.Clicked += () =>
            {
                _accountLabel.text = null;
                OnButtonClicked(MainMenuButtonType.LogOut);
            };

            if (PlatformDependentConstants.StoreEnabled)
            {
                _storeButton.Clicked += () => OnButtonClicked(MainMenuButtonType.Store);
            }
            else
            {
                _storeButton.Enabled = false;
            }

            _languageDropDown.Clicked += LanguageDropDownOnClicked;

            // A click on the root widget closes the language drop-down, as do button clicks,
            // Escape and Close.
            UIEventListener.Get(_widget.gameObject).onClick += WidgetOnClick;

            // Re-anchors the tips label after every geometry fill, so anything anchored to it
            // follows the label's current size.
            _tipsButton.Label.onPostFill += (widget, bufferOffset, verts, uvs, cols) =>
            {
                _tipsButton.Label.ResetAndUpdateAnchors();
            };
            
            // Only an enabled tips button gets the modifier, which appends one trailing space to
            // the shown text; for example, "Tips" displays as "Tips ".
            if (_tipsButton.Enabled)
            {
                _tipsButton.Label.modifier = UILabel.Modifier.Custom;
                _tipsButton.Label.customModifier = s => s + " ";    
            }
        }

        #region IMapSelect Implementation

        public GameObject Items
        {
            get { return _items; }
        }

        public UIScrollViewAdv List
        {
            get { return _list; }
        }

        public event Action<int> Change;
        public event Action Ready;

        /// <summary>
        /// Scrolls the list to the item's widget and lights the pin keyed by the item's
        /// GameConfigurationMode.Index, so that index must match a PageIndicator key.
        /// </summary>
        public void CenterOnChild(IMapSelectListItem item)
        {
            _list.CenterDelayed(item.Widget);
            _pageIndicator.Select(item.GetValue<GameConfigurationMode>().Index);
        }

        public void Initialize(int gameModesCount, int currentModeIndex)
        {
            // Scroll must be disabled if indicator have 1 or 0 items
            _list.enabled = gameModesCount > 1;
            _pageIndicator.Initialize(gameModesCount, currentModeIndex);
        }

        /// <summary>
        /// After the base shifts the anchors, the list panel is invalidated with a delay so it
        /// redraws at the new offset.
        /// </summary>
        public override void SetOffset(int offset, OffsetDirection offsetDirection)
        {
            base.SetOffset(offset, offsetDirection);
            _list.panel.InvalidateDelayed();
        }

        /// <summary>
        /// Reads the page index from the centered object's name, so list item names must be plain
        /// integers; any other name makes Int32.Parse throw FormatException.
        /// </summary>
        private void Center()
        {
            int index = Int32.Parse(_centerOnChild.centeredObject.name);
            _pageIndicator.Select(index);
        }

        private void CenterOnChildOnCenter()
        {
            Center();
        }

        /// <summary>
        /// The first geometry update records the panel height and raises Ready. It then sets
        /// onGeometryUpdated to null, which drops this lambda and any other subscriber, and
        /// installs PanelOnGeometryUpdated for all later updates.
        /// </summary>
        private void MapSelectConstructor()
        {
            _centerOnChild.onCenter += centeredObject => CenterOnChildOnCenter();
            _list.panel.onGeometryUpdated += () =>
            {
                _lastWidgetSize = _list.panel.GetViewSize().y;
                OnReady();
                _list.panel.onGeometryUpdated = null;
                _list.panel.onGeometryUpdated += PanelOnGeometryUpdated;
            };
        }

        private void OnChange(int height)
        {
            var handler = Change;
            if (handler != null)
            {
                handler(height);
            }
        }

        private void OnReady()
        {
            var handler = Ready;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raises Change only when the view height differs from the last one seen, truncated to
        /// int. For example, going from 480 to 519.7 raises Change(519) and stores 519.7; a
        /// following 519.7 raises nothing.
        /// </summary>
        private void PanelOnGeometryUpdated()
        {
            float newSize = _list.panel.GetViewSize().y;
            if (newSize == _lastWidgetSize) return;

            _lastWidgetSize = newSize;
            OnChange((int) newSize);
        }

        #endregion

        public UILabel VersionLabel
        {
            get { return _versionLabel; }
        }

        public event Action<MainMenuButtonType> ButtonClicked;
        public event Action<string> LocalizationChanged;

        public void Initialize(IList<SystemLanguage> supportedLocalizations, SystemLanguage current)
        {
            var items = new List<IDropDownItem<string>>(supportedLocalizations.Count);

            // Returns every previously created row to the pool before building the new list.
            _dropDownItemFactory.PutAll();

            foreach (var localization in supportedLocalizations)
            {
                var dropDownItem = _dropDownItemFactory.Create();
                // Each row is keyed by the First part of the language's country code and labelled
                // with the language's localized name; the click handler later receives that key.
                string code = localization.ToCountryCode().First;
                dropDownItem.Initialize(_languageDropDown.ItemsTransform, code,
                    localization.ToLocalizedString());
                items.Add(dropDownItem);
            }

            // Opens above the control; the current language is then shown, and the localization
            // service's label font is applied to every label under the drop-down.
            _languageDropDown.Initialize(items, UIPopupList.Position.Above);
            var currentCode = current.ToCountryCode();
            _languageDropDown.Update(currentCode.First, current.ToLocalizedString());

            _languageDropDown.Obj.Transform.Transform.ChangeLabelFont(LocalizationService.LabelFont);
        }

        public void SetFriendshipButtonNotificationState(bool state)
        {
            _friendshipButtonNotification.enabled = state;
        }

        public void UpdateCoins(long accountCoins)
        {
            _coinsLabelButton.Label.text = accountCoins.ToString();
        }

        public void UpdateInfo()
        {
            // Offline and guest sessions show the Facebook login button and the logout text. Email
            // and Facebook sessions hide the login button and show the logout icon, with the email
            // or a greeting as the account text. An unlisted session type throws
            // ArgumentOutOfRangeException.
            switch (_options.LastSessionType)
            {
                case SessionType.None:
                    FBLoginButton.gameObject.SetActive(true);
                    _accountLabel.text = "Offline mode";
                    _logoutLabel.enabled = true;
                    _logoutIcon.enabled = false;
                    break;
                case SessionType.Guest:
                    FBLoginButton.gameObject.SetActive(true);
                    _accountLabel.text = LangResources.MainMenu.PlayingAsGuest;
                    _logoutLabel.enabled = true;
                    _logoutIcon.enabled = false;
                    break;
                case SessionType.Email:
                    FBLoginButton.gameObject.SetActive(false);
                    _accountLabel.text = _options.UserAuthEmail;
                    _logoutLabel.enabled = false;
                    _logoutIcon.enabled = true;
                    break;
                case SessionType.Facebook:
                    FBLoginButton.gameObject.SetActive(false);
                    _accountLabel.text = String.Format(LangResources.MainMenu.HelloUsername, _options.FacebookName);
                    _logoutLabel.enabled = false;
                    _logoutIcon.enabled = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void Close()
        {
            // Closes the drop-down before the base closes the view, so no open list is left
            // behind.
            _languageDropDown.Close();
            base.Close();
        }

        public override void Show()
        {
            base.Show();
            // Runs after base.Show so the account area reflects the current session each time the
            // menu appears.
            UpdateInfo();
        }

        private void LanguageDropDownOnClicked(string local)
        {
            // Raises LocalizationChanged with the picked code first. The drop-down caption is then
            // rebuilt by mapping the code back to a SystemLanguage and its localized name.
            OnLocalizationChanged(local);
            var language = Tools.Tools.GetSystemLanguage(local);
            string localized = language.ToLocalizedString();
            _languageDropDown.Update(local, localized);
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
        {
            // Offsetting acts on the root widget alone.
            return new List<OriginalAnchor> {new OriginalAnchor(_widget, true)};
        }

        protected void OnButtonClicked(MainMenuButtonType buttonType)
        {
            // Friendship clicks hide the notification sprite, found by child name. Every click
            // closes the drop-down before ButtonClicked is raised, and nothing is raised when
            // there are no subscribers.
            if (buttonType == MainMenuButtonType.Friendship)
            {
                _friendshipButton.transform.Find("Notification").GetComponent<UISprite>().enabled
                    = false;
            }

            _languageDropDown.Close();

            if (ButtonClicked != null)
            {
                ButtonClicked(buttonType);
            }
        }

        protected override void OnEscapePressed()
        {
            _languageDropDown.Close();

            base.OnEscapePressed();
        }

        /// <summary>
        /// Refreshes captions from the language resources and re-anchors the tips label and then
        /// the tips button to the new text. It also calls UpdateInfo, because the guest and
        /// Facebook account texts come from the resources.
        /// </summary>
        protected override void UpdateLocalization()
        {
            _tipsButton.Label.text = LangResources.Common.Tips;
            _tipsButton.Label.ResetAndUpdateAnchors();
            _tipsButton.ResetAndUpdateAnchors();
            _versionLabel.text = string.Format("{0} {1}", LangResources.MainMenu.Version, Constants.ClientVersion);
            _bonusButton.Label.text = LangResources.MainMenu.Bonus;

            UpdateInfo();
        }

        private void OnLocalizationChanged(string value)
        {
            if (LocalizationChanged != null)
            {
                LocalizationChanged(value);
            }
        }

        private void WidgetOnClick(GameObject go)
        {
            _languageDropDown.Close();
        }
    }
}
