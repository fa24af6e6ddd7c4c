/*
 * Drives the options screen: it binds prefab widgets, shows one settings group at a time and
 * relays user input as events. The constructor builds two maps, group to panel and button and item
 * to group and widget, adjusts them for the build type, debug mode and device power, and
 * subscribes every widget. Clicks on toggle items raise ClickableOptionsItemClicked and then call
 * Initialize, which rereads the IOptions model into the widgets. Slider items raise the float or
 * int change events instead and do no refresh. Group switching, highlighting and the side-button
 * layout all read the two maps.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Service.Skin;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.MainMenu.Options.OptionsItem;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using UnityDebug = UnityEngine.Debug;

namespace Planet.View.Shared.Options
{
    internal class OptionsView : InteractableView, IOptionsView
    {
        // FIELDS: -------------------------------------------------------------------
        private readonly IOptions _options;
        private readonly ISkinService _skinService;

        /// <summary>
        /// Maps each group to its panel object and its side-bar button; the ParentalControl entry
        /// has a null button. The RentChunk entry is added or removed at run time by the
        /// constructor and SetChunkRentGroupState, so group switching only toggles panels that are
        /// currently in this map.
        /// </summary>
        private readonly Dictionary<OptionsGroupType, Couple<GameObject, UIButtonAdv>> _optionsGroups;
        /// <summary>
        /// Maps each item to the group that holds it and its widget. HighlightItem reads it to find
        /// the group to open, and HideHighlightsOnItems walks it to clear highlights. Entries
        /// depend on the build type, debug mode and device power, so a lookup for an item that was
        /// not added will throw.
        /// </summary>
        private readonly Dictionary<OptionsItemType, Couple<OptionsGroupType, OptionsItem>> _optionsItems;

        /// <summary>
        /// Set by HighlightItem and cleared by HideHighlightsOnItems, so a group switch with
        /// nothing highlighted can skip the loop over all items.
        /// </summary>
        private bool _isAnyItemHighlighted;

        /// <summary>
        /// Anchors of the groups sprite as first laid out, captured at the end of the constructor.
        /// ShowGroupButtons restores them and HideGroupButtons uses them as the base for the
        /// widened layout.
        /// </summary>
        private readonly AnchorAdvanced _initialGroupsSpriteAnchors;

        // FIELDS IN INSPECTOR: ------------------------------------------------------
        [Specify("Title/Label")]
        private UILabel _titleLabel;

        [Specify("BackButton")]
        private UIButtonAdv _backButton;

        [Specify("Background")]
        private UISprite _background;

        [Specify("GroupsButtons/Background/Table")]
        private UIWidget _groupButtons;

        [Specify("GroupsButtons/Background")]
        private UIWidget _groupButtonsObject;

        [Specify("Groups/Label")]
        private UILabel _groupLabel;

        [Specify("Groups")]
        private UISprite _groupsSprite;

        [Specify("Groups/Panel")]
        private UIScrollView _scrollView;

        [Specify("GroupsButtons/Background/Table/ProfileGroupButton")]
        private UIButtonAdv _profileGroupButton;

        [Specify("Groups/Panel/ProfileGroup")]
        private GameObject _profileGroup;

        /// <summary>
        /// Binds the same node as _profileGroup, viewed through its table component so the Profile
        /// rows can be repositioned.
        /// </summary>
        [Specify("Groups/Panel/ProfileGroup")]
        private UITableAdvanced _profilesGroupTable;

        [Specify("Groups/Panel/ProfileGroup/ParentalControl", CreateIfMissing = true)]
        private StateOptionsItem _parentalControl;

        [Specify("Groups/Panel/ProfileGroup/Skin", CreateIfMissing = true)]
        private SkinOptionsItem _skin;

        [Specify("Groups/Panel/ProfileGroup/Username", CreateIfMissing = true)]
        private ValueOptionsItem _username;

        [Specify("Groups/Panel/ProfileGroup/EmailAuthPassword", CreateIfMissing = true)]
        private ValueOptionsItem _userAuthPassword;


        [Specify("Groups/Panel/ProfileGroup/EnableNotifications", CreateIfMissing = true)]
        private ValueOptionsItem _enableNotifications;

        [Specify("Groups/Panel/ProfileGroup/RestoreDefaults", CreateIfMissing = true)]
        private ClickableOptionsItem _restoreDefaults;

        [Specify("GroupsButtons/Background/Table/GraphicsAndSoundGroupButton")]
        private UIButtonAdv _graphicsAndSoundGroupButton;

        [Specify("Groups/Panel/GraphicsAndSoundGroup")]
        private GameObject _graphicsAndSoundGroup;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/EnableSound", CreateIfMissing = true)]
        private ValueOptionsItem _enableSound;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/ViewDistance", CreateIfMissing = true)]
        private SliderOptionsItem _viewDistance;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/EnableClouds", CreateIfMissing = true)]
        private ValueOptionsItem _enableClouds;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/FancyGraphics", CreateIfMissing = true)]
        private ValueOptionsItem _fancyGraphics;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/DisableNight", CreateIfMissing = true)]
        private ValueOptionsItem _disableNight;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/FieldOfView", CreateIfMissing = true)]
        private SliderOptionsItem _fieldOfView;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/EnableFPS", CreateIfMissing = true)]
        private ValueOptionsItem _enableFPS;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/AverageFPSInterval", CreateIfMissing = true)]
        private ValueOptionsItem _averageFPSInterval;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/EnableThirdPersonCamera", CreateIfMissing = true)]
        private ValueOptionsItem _enableThirdPersonCamera;

        [Specify("Groups/Panel/GraphicsAndSoundGroup/ThirdPersonCameraDistance", CreateIfMissing = true)]
        private NamedValuesSliderOptionsItem<int> _thirdPersonCameraDistance;

        [Specify("GroupsButtons/Background/Table/ControlsGroupButton")]
        private UIButtonAdv _controlsGroupButton;

        [Specify("Groups/Panel/ControlsGroup")]
        private GameObject _controlsGroup;

        [Specify("Groups/Panel/ControlsGroup/InvertYAxis", CreateIfMissing = true)]
        private ValueOptionsItem _invertYAxis;

        [Specify("Groups/Panel/ControlsGroup/Help-LeftHanded", CreateIfMissing = true)]
        private ValueOptionsItem _helpOrHorizontalMovement;

        [Specify("Groups/Panel/ControlsGroup/SplitControls", CreateIfMissing = true)]
        private ValueOptionsItem _splitControls;

        [Specify("Groups/Panel/ControlsGroup/HideMovePad", CreateIfMissing = true)]
        private ValueOptionsItem _hideMovePad;

        [Specify("Groups/Panel/ControlsGroup/TutorialEnabled", CreateIfMissing = true)]
        private ValueOptionsItem _enableTutorial;

        [Specify("GroupsButtons/Background/Table/TexturePackGroupButton")]
        private UIButtonAdv _texturePackGroupButton;

        [Specify("Groups/Panel/TexturePackGroup")]
        private GameObject _texturePackGroup;

        [Specify("Groups/Panel/TexturePackGroup/Default", CreateIfMissing = true)]
        private SelectableOptionsItem _defaultTexture;

        [Specify("Groups/Panel/TexturePackGroup/Medieval", CreateIfMissing = true)]
        private SelectableOptionsItem _medievalTexture;

        [Specify("Groups/Panel/TexturePackGroup/Modern", CreateIfMissing = true)]
        private SelectableOptionsItem _modernTexture;

        [Specify("Groups/Panel/TexturePackGroup/Technology", CreateIfMissing = true)]
        private SelectableOptionsItem _technologyTexture;

        [Specify("Groups/Panel/TexturePackGroup/Tron", CreateIfMissing = true)]
        private SelectableOptionsItem _tronTexture;

        [Specify("GroupsButtons/Background/Table/RentChunkGroupButton")]
        private UIButtonAdv _rentChunkGroupButton;

        [Specify("Groups/Panel/RentChunkGroup")]
        private GameObject _rentChunkGroup;

        [Specify("Groups/Panel/RentChunkGroup/AutoHideMyChunks", CreateIfMissing = true)]
        private NamedValuesSliderOptionsItem<int> _highlightRentedChunks;

        [Specify("Groups/Panel/RentChunkGroup/EnableAutoHighlight", CreateIfMissing = true)]
        private ValueOptionsItem _enableAutoHighlightMyChunks;

        [Specify("Groups/Panel/ParentalControlGroup")]
        private GameObject _parentalControlGroup;

        [Specify("Groups/Panel/ParentalControlGroup/EnableChat", CreateIfMissing = true)]
        private ValueOptionsItem _enableChat;

        [Specify("Groups/Panel/ParentalControlGroup/Password", CreateIfMissing = true)]
        private ValueOptionsItem _password;

        [Specify("Groups/Panel/ParentalControlGroup/Email", CreateIfMissing = true)]
        private ValueOptionsItem _email;

        // CONSTRUCT: ----------------------------------------------------------------        
        public OptionsView(
            [Resource("Prefabs/View/Shared/Options", ScenePath = "UI Root/Shared")] TestableGameObject obj,
            IOptions options,
            ISkinService skinService,
            IUIRootInheritor rootInheritor,
            Service.Localization.ILocalizationService localizationService) : base(obj, localizationService)
        {
            // Moves the view 200 units along the local forward axis.
            obj.Transform.LocalPosition = Vector3.forward*200;
            // Ties the background's anchors to the transform supplied by the root inheritor.
            _background.SetAnchor(rootInheritor.Transform);
            _options = options;
            _skinService = skinService;

            _optionsGroups = new Dictionary<OptionsGroupType, Couple<GameObject, UIButtonAdv>>
            {
                {
                    OptionsGroupType.Profile,
                    new Couple<GameObject, UIButtonAdv>(_profileGroup, _profileGroupButton)
                },
                {
                    OptionsGroupType.GraphicsAndSound,
                    new Couple<GameObject, UIButtonAdv>(_graphicsAndSoundGroup, _graphicsAndSoundGroupButton)
                },
                {
                    OptionsGroupType.Controls,
                    new Couple<GameObject, UIButtonAdv>(_controlsGroup, _controlsGroupButton)
                },
                {
                    OptionsGroupType.TexturePack,
                    new Couple<GameObject, UIButtonAdv>(_texturePackGroup, _texturePackGroupButton)
                },
                {
                    OptionsGroupType.ParentalControl, new Couple<GameObject, UIButtonAdv>(_parentalControlGroup, null)
                }
            };

            // Holds the items present in every build. Build-specific and debug-only items are
            // added below, and weak-device items are removed afterwards, so the order of the
            // following blocks matters.
            _optionsItems = new Dictionary<OptionsItemType, Couple<OptionsGroupType, OptionsItem>>
            {
                {
                    OptionsItemType.ParentalControl,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Profile, _parentalControl)
                },
                {
                    OptionsItemType.Skin,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Profile, _skin)
                },
                {
                    OptionsItemType.Nickname,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Profile, _username)
                },
                {
                    OptionsItemType.UserAuthPassword,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Profile, _userAuthPassword)
                },
                {
                    OptionsItemType.EnableNotifications,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Profile, _enableNotifications)
                },
                {
                    OptionsItemType.EnableFPS,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _enableFPS)
                },
                {
                    OptionsItemType.EnableSound,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _enableSound)
                },
                {
                    OptionsItemType.ViewDistance,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _viewDistance)
                },
                {
                    OptionsItemType.EnableClouds,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _enableClouds)
                },
                {
                    OptionsItemType.FancyGraphics,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _fancyGraphics)
                },
                {
                    OptionsItemType.InvertYAxis,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Controls, _invertYAxis)
                },
                {
                    OptionsItemType.SplitControls,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Controls, _splitControls)
                },
                {
                    OptionsItemType.HideMovePad,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Controls, _hideMovePad)
                },
                {
                    OptionsItemType.DefaultTexture,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.TexturePack, _defaultTexture)
                },
                {
                    OptionsItemType.MedievalTexture,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.TexturePack, _medievalTexture)
                },
                {
                    OptionsItemType.ModernTexture,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.TexturePack, _modernTexture)
                },
                {
                    OptionsItemType.TechnologyTexture,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.TexturePack, _technologyTexture)
                },
                {
                    OptionsItemType.TronTexture,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.TexturePack, _tronTexture)
                },
                {
                    OptionsItemType.EnableChat,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.ParentalControl, _enableChat)
                },
                {
                    OptionsItemType.ParentalControlPassword,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.ParentalControl, _password)
                },
                {
                    OptionsItemType.ParentalControlEmail,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.ParentalControl, _email)
                }
            };

            // In a creative-only build, the field-of-view widget is destroyed and never
            // registered, and the tutorial item is neither registered nor subscribed.
            if (Constants.IsCreativeOnlyBuild)
            {
                _fieldOfView.Obj.Destroy();
            }
            else
            {
                _optionsItems.Add(OptionsItemType.FieldOfView,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _fieldOfView));
                _optionsItems.Add(OptionsItemType.EnableTutorial,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Controls, _enableTutorial));
                _enableTutorial.Clicked += EnableTutorialOnClicked;

                // The slider is set up once here. Initialize later maps the model value onto it as
                // (FieldOfView - 30) / 80.
                _fieldOfView.Initialize(81, 30);

                _fieldOfView.Changed += FieldOfViewOnChanged;
            }

            // A survival-only build destroys the night, rent-chunk and horizontal-movement
            // widgets. It never registers the RentChunk group, and it moves the group-button
            // table's top anchor to -80, the same offset SetChunkRentGroupState uses when it turns
            // the group off.
            if (Constants.IsSurvivalOnlyBuild)
            {
                _disableNight.Obj.Destroy();
                _highlightRentedChunks.Obj.Destroy();
                _enableAutoHighlightMyChunks.Obj.Destroy();
                _helpOrHorizontalMovement.Obj.Destroy();
                _groupButtons.topAnchor.absolute = -80;
            }
            else
            {
                _optionsGroups.Add(OptionsGroupType.RentChunk,
                    new Couple<GameObject, UIButtonAdv>(_rentChunkGroup, _rentChunkGroupButton));
                _optionsItems.Add(OptionsItemType.DisableNight,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound, _disableNight));
                _optionsItems.Add(OptionsItemType.HorizontalMovementMode,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.Controls, _helpOrHorizontalMovement));
                _optionsItems.Add(OptionsItemType.HighlightRentedChunks,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.RentChunk, _highlightRentedChunks));
                _optionsItems.Add(OptionsItemType.EnableAutoHighlightMyChunks,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.RentChunk, _enableAutoHighlightMyChunks));

                // The RentChunk button is wired only in builds that keep the group. The other
                // group buttons are wired further down for all builds.
                _rentChunkGroupButton.Clicked +=
                    () => OptionsGroupButtonOnClicked(OptionsGroupType.RentChunk);
                _disableNight.Clicked += DisableNightOnClicked;
                _highlightRentedChunks.Changed += HighlightRentedChunksOnChanged;
                _enableAutoHighlightMyChunks.Clicked += EnableAutoHighlightMyChunksOnClicked;
                _helpOrHorizontalMovement.Clicked += HorizontalMovementOnClicked;
            }

            // The average-FPS item is only mapped in debug builds; Initialize hides its widget in
            // other builds.
            if (UnityDebug.isDebugBuild)
            {
                _optionsItems.Add(OptionsItemType.AverageFPSInterval,
                    new Couple<OptionsGroupType, OptionsItem>(OptionsGroupType.GraphicsAndSound,
                        _averageFPSInterval));
            }

            // On a device not rated powerful enough, these entries leave the map, so they can no
            // longer be highlighted. Their widgets are destroyed further down, which Initialize
            // checks through Obj.destroyed.
            if (!DeviceInfo.IsPowerfulForSingleplayer)
            {
                _optionsItems.Remove(OptionsItemType.ViewDistance);
                _optionsItems.Remove(OptionsItemType.FancyGraphics);
                _optionsItems.Remove(OptionsItemType.EnableShadowProjector);
            }

            // Named-value sliders get their value sets here and again in every UpdateLocalization
            // call.
            _highlightRentedChunks.Initialize(Constants.AutoHideRentedChunksOptionValues);

            // Sets up the view-distance slider as (MaxChunkletRadius - 2 + 1, 2). For example, a
            // MaxChunkletRadius of 6 gives Initialize(5, 2). Initialize later sets the slider to
            // (ChunkletLookRadius - 2) / (MaxChunkletRadius - 2).
            _viewDistance.Initialize(_options.MaxChunkletRadius - 2 + 1, 2);
            _thirdPersonCameraDistance.Initialize(Constants.ThirdCameraDistanceValues);

            _backButton.Clicked += BackButtonOnClick;
            _username.Clicked += UsernameOnClick;
            _userAuthPassword.Clicked += UserAuthPasswordOnClicked;
            _skin.Clicked += SkinOnClick;

            _enableNotifications.Clicked += EnableNotificationsOnClicked;
            _invertYAxis.Clicked += InvertYAxisOnClick;
            _enableSound.Clicked += EnableSoundOnClick;

            // Each lambda captures a fixed group value, so the shared handler knows which group to
            // open.
            _profileGroupButton.Clicked +=
                () => OptionsGroupButtonOnClicked(OptionsGroupType.Profile);
            _graphicsAndSoundGroupButton.Clicked +=
                () => OptionsGroupButtonOnClicked(OptionsGroupType.GraphicsAndSound);
            _controlsGroupButton.Clicked +=
                () => OptionsGroupButtonOnClicked(OptionsGroupType.Controls);
            _texturePackGroupButton.Clicked +=
                () => OptionsGroupButtonOnClicked(OptionsGroupType.TexturePack);
            _parentalControl.Clicked += ParentalControlOnClicked;
            _enableClouds.Clicked += EnableCloudsOnClicked;
            // The fancy-graphics widget exists only on powerful devices. It gets two click
            // handlers there, which run in subscription order. The second handler reports
            // EnableShadowProjector and then does a full Initialize.
            if (!DeviceInfo.IsPowerfulForSingleplayer)
            {
                _fancyGraphics.Obj.Destroy();
            }
            else
            {
                _fancyGraphics.Clicked += EnableFancyGraphics;
                _fancyGraphics.Clicked += EnabledShadowProjectorClicked;
            }
            _enableFPS.Clicked += EnableFPSOnClicked;
            if (UnityDebug.isDebugBuild)
            {
                _averageFPSInterval.Clicked += AverageFpsIntervalIntervalOnClicked;
            }

            _defaultTexture.Clicked += DefaultTextureOnClicked;
            _medievalTexture.Clicked += MedievalTextureOnClicked;
            _thirdPersonCameraDistance.Changed += ThirdPersonCameraOnChanged;
            _modernTexture.Clicked += ModernTextureOnClicked;
            _technologyTexture.Clicked += TechnologyTextureOnClicked;
            _tronTexture.Clicked += TronTextureOnClicked;
            _enableThirdPersonCamera.Clicked += EnableThirdPersonCameraOnClicked;
            // When the radius is 2 or less, the view-distance slider is destroyed. This keeps the
            // (MaxChunkletRadius - 2) divisor in Initialize from ever being used at zero, because
            // Initialize skips destroyed widgets.
            if (_options.MaxChunkletRadius <= 2 || !DeviceInfo.IsPowerfulForSingleplayer)
            {
                _viewDistance.Obj.Destroy();
            }
            else
            {
                _viewDistance.Changed += ViewDistanceOnChanged;
            }
            _enableChat.Clicked += EnableChatOnClicked;
            _password.Clicked += PasswordOnClicked;
            // The parental-control email row starts hidden. Only its value is refreshed by
            // Initialize, so nothing in this view makes it visible again.
            _email.Obj.SetActive(false);
            _email.Clicked += EmailOnClicked;
            // The parental-control row shows one of two icon paths chosen by EnableChat.
            // OnEscapePressed sets the icon again with the same choice.
            _parentalControl.SetValue(_options.EnableChat
                ? "OptionsIcons/OptItem_ParentalControlUnlock"
                : "OptionsIcons/OptItem_ParentalControlLock");
            _restoreDefaults.Clicked += RestoreDefaultsOnClicked;

            // Must run after layout is in place and before any HideGroupButtons call, because
            // ShowGroupButtons restores exactly these anchors.
            _initialGroupsSpriteAnchors = _groupsSprite.GetAnchorsAdvanced();
            _splitControls.Clicked += SplitControlsOnClick;
            _hideMovePad.Clicked += HideMovePadOnClicked;
        }

        // EVENTS: -------------------------------------------------------------------
        public event Action<OptionsItemType> ClickableOptionsItemClicked;
        /// <summary>
        /// Raised with the item and the slider's float value, for view distance and field of view.
        /// </summary>
        public event Action<OptionsItemType, float> SliderOptionsItemChanged;
        /// <summary>
        /// Raised with the item and the chosen int, for rented-chunk highlighting and third-person
        /// camera distance.
        /// </summary>
        public event Action<OptionsItemType, int> NamedValuesSliderOptionsItemChanged;

        // METHODS: ------------------------------------------------------------------

        public override void Show()
        {
            // The base show runs first. The widgets are then filled from the model, and the view
            // always opens on the Profile group.
            base.Show();

            Initialize();
            OptionsGroupButtonOnClicked(OptionsGroupType.Profile);
        }

        /// <summary>
        /// Public entry to the same path as a side-button click: it resets the scroll, toggles the
        /// panels, sets the title and clears highlights.
        /// </summary>
        public void SelectGroup(OptionsGroupType groupType)
        {
            OptionsGroupButtonOnClicked(groupType);
        }

        public void SetEnableTutorialState(bool state)
        {
            // Only shows or hides the tutorial row. In a creative-only build that row is not
            // registered or subscribed.
            _enableTutorial.Obj.SetActive(state);
        }

        public void HighlightItem(OptionsItemType itemType)
        {
            // Indexing throws KeyNotFoundException for items absent from the map, such as
            // build-excluded ones. The group is selected before the highlight is set, because a
            // group switch ends by clearing every highlight.
            var items = _optionsItems[itemType];
            SelectGroup(items.First);
            items.Second.Highlighted = true;
            _isAnyItemHighlighted = true;
        }

        public void ShowGroupButtons()
        {
            // Returns early when the buttons are already visible, so the saved anchors are not
            // re-applied for nothing.
            if (_groupButtonsObject.cachedGameObject.activeSelf)
            {
                return;
            }

            _groupButtonsObject.cachedGameObject.SetActive(true);
            _groupsSprite.SetAnchorAdvanced(_initialGroupsSpriteAnchors);
        }

        public void HideGroupButtons()
        {
            // Returns early when the buttons are already hidden. Together with the check in
            // ShowGroupButtons, this keeps the two calls idempotent.
            if (!_groupButtonsObject.cachedGameObject.activeSelf)
            {
                return;
            }

            _groupButtonsObject.cachedGameObject.SetActive(false);

            // Starts from a copy of the saved anchors and moves only the left edge onto the
            // background with zero offsets. The groups sprite then spreads over the space the
            // hidden buttons used.
            var anchors = new AnchorAdvanced(_initialGroupsSpriteAnchors)
            {
                Left = _background.cachedTransform,
                LeftRelative = 0,
                LeftAbsolute = 0
            };
            _groupsSprite.SetAnchorAdvanced(anchors);
        }

        public void SetChunkRentGroupState(bool enable)
        {
            // Enabling re-adds the RentChunk group only if it is missing, because Dictionary.Add
            // would throw on a duplicate key. The table's top anchor returns to 0.
            if (enable)
            {
                if (!_optionsGroups.ContainsKey(OptionsGroupType.RentChunk))
                {
                    _optionsGroups.Add(OptionsGroupType.RentChunk,
                        new Couple<GameObject, UIButtonAdv>(_rentChunkGroup, _rentChunkGroupButton));
                }
                _groupButtons.topAnchor.absolute = 0;
            }
            else
            {
                // Removing the group from the map also takes it out of the show/hide loop in
                // OptionsGroupButtonOnClicked. Its panel is therefore deactivated here directly,
                // or it would stay visible. The -80 top anchor matches the survival-only layout.
                _optionsGroups.Remove(OptionsGroupType.RentChunk);
                _rentChunkGroup.SetActive(false);
                
                _groupButtons.topAnchor.absolute = -80;
            }
            // The button's enabled flag always follows the requested state, whichever branch ran.
            _rentChunkGroupButton.Enabled = enable;
        }

        private void HideHighlightsOnItems()
        {
            // The flag lets the frequent group switch skip walking every item when nothing was
            // highlighted.
            if (!_isAnyItemHighlighted)
            {
                return;
            }

            _isAnyItemHighlighted = false;

            // Clears every mapped item, not only the one highlighted, so any item set by
            // HighlightItem is covered.
            foreach (var coupleValue in _optionsItems.Values)
            {
                coupleValue.Second.Highlighted = false;
            }
        }

        private void RefreshSkin()
        {
            // Looks up the texture for the model's skin id through the skin service and puts it on
            // the skin row.
            var skinTexture = _skinService.GetSkinTextureBySkinId(_options.Skin);
            _skin.SetValue(skinTexture);
        }

        /// <summary>
        /// Copies model values into the widgets. Only the notification and FPS rows are gated by
        /// the type flag test. Every other row is rewritten on each call, whatever type is passed,
        /// so the click handlers that pass their own type still refresh almost the whole screen.
        /// </summary>
        public void Initialize(OptionsItemType type = OptionsItemType.All)
        {
            _username.SetValue(_options.Nickname);
            RefreshSkin();
            if (OptionsItemTypeExtensions.HasFlag(type, OptionsItemType.EnableNotifications))
            {
                _enableNotifications.SetValue(_options.IsNotificationEnabled);
            }
            _invertYAxis.SetValue(_options.InvertYAxis);
            _enableSound.SetValue(_options.IsSoundEnabled);
            _helpOrHorizontalMovement.SetValue(_options.HorizontalMovementMode);
            _splitControls.SetValue(_options.IsSplitControlMode);
            _hideMovePad.SetValue(_options.HideMovePad);
            _highlightRentedChunks.InitByValue(_options.HighlightRentedChunks);
            _enableAutoHighlightMyChunks.SetValue(_options.EnableAutoHighlightMyChunks);
            _enableThirdPersonCamera.SetValue(_options.EnableThirdPersonCamera);
            _thirdPersonCameraDistance.InitByValue(_options.ThirdPersonCameraDistance);
            _enableClouds.SetValue(_options.EnableClouds);
            // A widget destroyed in the constructor (on a weak device) must not be written to, so
            // the destroyed flag is checked first.
            if (!_fancyGraphics.Obj.destroyed)
            {
                _fancyGraphics.SetValue(_options.FancyGraphics);
            }
            if (OptionsItemTypeExtensions.HasFlag(type, OptionsItemType.EnableFPS))
            {
                _enableFPS.SetValue(_options.EnableFPS);
            }
            // In debug builds the interval is shown as text. Elsewhere the row is disabled and
            // hidden on every call.
            if (UnityDebug.isDebugBuild)
            {
                _averageFPSInterval.SetValue(_options.AverageFPSInterval.ToString());
            }
            else
            {
                _averageFPSInterval.Enabled = false;
                _averageFPSInterval.Obj.SetActive(false);
            }
            _disableNight.SetValue(_options.DisableNight);
            if (!Constants.IsCreativeOnlyBuild)
            {
                // Maps field of view to a 0..1 slider position. For example, 30 gives 0, 70 gives
                // (70 - 30) / 80 = 0.5, and 110 gives 1. This is skipped in a creative-only build,
                // where the widget was destroyed.
                _fieldOfView.SetValue((_options.FieldOfView - 30f) / 80f);
                _enableTutorial.SetValue(_options.TutorialEnabled);
            }
            if (!_viewDistance.Obj.destroyed)
            {
                // Normalises the look radius against the maximum. For example, a look radius of 4
                // with a maximum of 6 gives (4 - 2) / (6 - 2) = 0.5. The destroyed check above
                // makes sure the maximum is greater than 2 here.
                _viewDistance.SetValue((_options.ChunkletLookRadius - 2f) / 
                                       (_options.MaxChunkletRadius - 2f));
            }
            // Every texture row is set to true first, then only the row of the model's current
            // pack is set to false. A pack value with no case leaves all five true.
            _defaultTexture.SetValue(true);
            _medievalTexture.SetValue(true);
            _modernTexture.SetValue(true);
            _technologyTexture.SetValue(true);
            _tronTexture.SetValue(true);
            switch (_options.TexturePack)
            {
                case TexturePack.Default:
                    _defaultTexture.SetValue(false);
                    break;
                case TexturePack.Medieval:
                    _medievalTexture.SetValue(false);
                    break;
                case TexturePack.Modern:
                    _modernTexture.SetValue(false);
                    break;
                case TexturePack.Technology:
                    _technologyTexture.SetValue(false);
                    break;
                case TexturePack.Tron:
                    _tronTexture.SetValue(false);
                    break;
            }
            _enableChat.SetValue(_options.EnableChat);
            // Shows "?" when no password is set. Otherwise every character is replaced with "*"
            // and the result is cut to at most 10 characters. For example, a 14-character password
            // shows 10 stars and a 4-character one shows 4.
            _password.SetValue(String.IsNullOrEmpty(_options.ParentalControlPassword)
                ? "?"
                : Regex.Replace(_options.ParentalControlPassword, ".", "*").Substring(0, Math.Min(10, _options.ParentalControlPassword.Length)));
            // The change-auth-password row appears only when the last session type was Email. The
            // called method also shifts the neighbouring Profile rows.
            SetAuthPasswordButtonState(_options.LastSessionType == SessionType.Email);

            _email.SetValue(_options.ParentalControlEmail);
        }

        public void EnableBackground()
        {
            _background.color = Color.white;
        }

        public void DisableBackground()
        {
            // Keeps full white but sets alpha to 1/255, which leaves the background almost
            // invisible.
            _background.color = new Color(1f, 1f, 1f, 1f / 255);
        }

        /// <summary>
        /// Inside the game, the background is opaque and the username row is disabled. Outside it,
        /// the background is nearly transparent and the username row can be used.
        /// </summary>
        public void InitializeOptionsItem(bool inGame)
        {
            if (inGame)
            {
                EnableBackground();
            }
            else
            {
                DisableBackground();
            }
            _username.Enabled = !inGame;
        }

        /// <summary>
        /// Reapplies localized names to the widgets and reinitialises the two named-value sliders
        /// with their value sets. Names for rows that only some builds keep are chosen by build
        /// type below.
        /// </summary>
        protected override void UpdateLocalization()
        {
            _titleLabel.text = LangResources.Common.Options;
            _username.Name = LangResources.Options.Username;
            _skin.Name = LangResources.Common.Skin;
            _enableNotifications.Name = LangResources.Options.EnableNotifications;
            _invertYAxis.Name = LangResources.Options.InvertYAxis;
            _enableSound.Name = LangResources.Options.EnableSound;
            _viewDistance.Name = LangResources.Options.ChunkLoadRadius;
            _enableClouds.Name = LangResources.Options.EnableClouds;
            _fancyGraphics.Name = LangResources.Options.FancyGraphics;
            _enableFPS.Name = LangResources.Options.EnableFPS;
            if (UnityDebug.isDebugBuild)
            {
                _averageFPSInterval.Name = LangResources.Options.AverageFPSInterval;
            }
            _defaultTexture.Name = LangResources.Options.ClassicTexture;
            _medievalTexture.Name = LangResources.Options.MedievalTexture;
            _modernTexture.Name = LangResources.Options.ModernTexture;
            _technologyTexture.Name = LangResources.Options.TechnologyTexture;
            _tronTexture.Name = LangResources.Options.TronTexture;
            _highlightRentedChunks.Initialize(Constants.AutoHideRentedChunksOptionValues);
            _thirdPersonCameraDistance.Initialize(Constants.ThirdCameraDistanceValues);
            _enableChat.Name = LangResources.Options.EnableChat;
            _password.Name = LangResources.Options.Password;
            _email.Name = LangResources.Options.Email;
            _parentalControl.Name = LangResources.ParentalControl.Name;
            _restoreDefaults.Name = LangResources.Options.RestoreDefaults;
            _enableThirdPersonCamera.Name = LangResources.Options.EnableThirdPersonCamera;
            _thirdPersonCameraDistance.Name = LangResources.Options.ThirdPersonCameraDistance;
            _userAuthPassword.Name = LangResources.Options.ChangeAuthPassword;

            // A survival-only build names only the field-of-view row here. Other builds also name
            // the movement and rent-chunk rows, and among those, only builds that are not
            // creative-only name field of view, tutorial and the survival variant of the night
            // option.
            if (Constants.IsSurvivalOnlyBuild)
            {
                _fieldOfView.Name = LangResources.Options.FieldOfView;
            }
            else
            {
                _helpOrHorizontalMovement.Name = LangResources.Options.HorizontalMovement;
                _enableAutoHighlightMyChunks.Name = LangResources.Options.EnableAutoHighlightChunks;
                _highlightRentedChunks.Name = LangResources.Options.AutoHideMyChunks;
                if (Constants.IsCreativeOnlyBuild)
                {
                    _disableNight.Name = LangResources.Options.DisableNight;
                }
                else
                {
                    _disableNight.Name = LangResources.Options.DisableNightInCreative;
                    _fieldOfView.Name = LangResources.Options.FieldOfViewInSurvival;
                    _enableTutorial.Name = LangResources.Options.TutorialEnabled;
                }
            }

            _splitControls.Name = LangResources.Options.SplitControls;
            _hideMovePad.Name = LangResources.Options.HideMovePad;
        }

        protected override void OnEscapePressed()
        {
            // While the group buttons are visible, Escape falls through to the base handling. When
            // they were hidden, Escape resets the lock icon, brings the buttons back and returns
            // to Profile instead of passing the key on.
            if (_groupButtonsObject.cachedGameObject.activeSelf)
            {
                base.OnEscapePressed();
            }
            else
            {
                _parentalControl.SetValue(_options.EnableChat
                    ? "OptionsIcons/OptItem_ParentalControlUnlock"
                    : "OptionsIcons/OptItem_ParentalControlLock");
                ShowGroupButtons();
                OptionsGroupButtonOnClicked(OptionsGroupType.Profile);
            }
        }

        protected virtual void OnClickableOptionsItemClicked(OptionsItemType clickableOptionsItemType)
        {
            // The delegate is copied into a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null reference to invoke.
            var handle = ClickableOptionsItemClicked;
            if (handle != null)
                handle(clickableOptionsItemType);
        }

        protected virtual void OnSliderOptionsItemChanged(OptionsItemType item, float value)
        {
            var handle = SliderOptionsItemChanged;
            if (handle != null)
                handle(item, value);
        }

        protected void OnNamedValuesSliderOptionsItemChanged(OptionsItemType namedValueItemType, int value)
        {
            var handle = NamedValuesSliderOptionsItemChanged;
            if (handle != null)
                handle(namedValueItemType, value);
        }

        private void OptionsGroupButtonOnClicked(OptionsGroupType groupType)
        {
            // Stops any motion, resets the scroll position and then moves it by a quarter unit
            // downward, before the new panel becomes active.
            _scrollView.StopScroll();
            _scrollView.ResetPosition();
            _scrollView.MoveRelative(Vector3.down * 0.25f);

            // Walks only the groups currently in the map. The chosen one is activated and all
            // others deactivated. The ParentalControl group has no side button, hence the null
            // check.
            foreach (var coupleValue in _optionsGroups)
            {
                var enabled = coupleValue.Key == groupType;
                coupleValue.Value.First.SetActive(enabled);
                if (coupleValue.Value.Second != null)
                {
                    coupleValue.Value.Second.SetSelectedState(enabled);
                }
            }

            // Sets the title for the opened group. Profile also starts the skin animation and asks
            // its table to reposition on the next update.
            switch (groupType)
            {
                case OptionsGroupType.ParentalControl:
                    _groupLabel.text = LangResources.ParentalControl.Name;
                    break;
                case OptionsGroupType.Profile:
                    _groupLabel.text = LangResources.Options.Profile;
                    _skin.EnableAnimation();
                    _profilesGroupTable.repositionNow = true;
                    break;
                case OptionsGroupType.GraphicsAndSound:
                    _groupLabel.text = LangResources.Options.Graphics;
                    break;
                case OptionsGroupType.Controls:
                    _groupLabel.text = LangResources.Options.Controls;
                    break;
                case OptionsGroupType.RentChunk:
                    _groupLabel.text = LangResources.ChunkRent.ChunkRentals;
                    break;
                case OptionsGroupType.TexturePack:
                    _groupLabel.text = LangResources.Options.TexturePack;
                    break;
            }
            // Runs after every group switch, so a highlight survives only if it is set after the
            // switch, as HighlightItem does.
            HideHighlightsOnItems();
        }

        private void BackButtonOnClick()
        {
            // The back button shares the Escape path, including its two-level behaviour.
            OnEscapePressed();
        }

        private void RestoreDefaultsOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.RestoreDefaults);
        }


        /// <summary>
        /// Each toggle handler reports its item first and then refreshes from the model. Listeners
        /// are expected to update IOptions synchronously, or the refresh shows the old value.
        /// </summary>
        private void EmailOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.ParentalControlEmail);
            Initialize(OptionsItemType.ParentalControlEmail);
        }

        private void PasswordOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.ParentalControlPassword);
            Initialize(OptionsItemType.ParentalControlPassword);
        }

        private void EnableChatOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableChat);
            Initialize(OptionsItemType.EnableChat);
        }

        /// <summary>
        /// The parental-control, username, user-auth-password and skin rows only report the click;
        /// the view does not refresh itself afterwards.
        /// </summary>
        private void ParentalControlOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.ParentalControl);
        }

        private void UsernameOnClick()
        {
            OnClickableOptionsItemClicked(OptionsItemType.Nickname);
        }

        private void UserAuthPasswordOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.UserAuthPassword);
        }

        private void SkinOnClick()
        {
            OnClickableOptionsItemClicked(OptionsItemType.Skin);
        }

        private void InvertYAxisOnClick()
        {
            OnClickableOptionsItemClicked(OptionsItemType.InvertYAxis);
            Initialize(OptionsItemType.InvertYAxis);
        }

        private void EnableSoundOnClick()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableSound);
            Initialize(OptionsItemType.EnableSound);
        }

        private void EnableCloudsOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableClouds);
            Initialize(OptionsItemType.EnableClouds);
        }

        private void EnableFancyGraphics()
        {
            OnClickableOptionsItemClicked(OptionsItemType.FancyGraphics);
            Initialize(OptionsItemType.FancyGraphics);
        }

        /// <summary>
        /// Shares the fancy-graphics click and runs after EnableFancyGraphics, so one click raises
        /// two events followed by two refreshes, the last one with the default All type.
        /// </summary>
        private void EnabledShadowProjectorClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableShadowProjector);
            Initialize();
        }

        private void EnableFPSOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableFPS);
            Initialize(OptionsItemType.EnableFPS);
        }

        private void AverageFpsIntervalIntervalOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.AverageFPSInterval);
            Initialize(OptionsItemType.AverageFPSInterval);
        }

        private void EnableThirdPersonCameraOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableThirdPersonCamera);
            Initialize(OptionsItemType.EnableThirdPersonCamera);
        }

        private void EnableAutoHighlightMyChunksOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableAutoHighlightMyChunks);
            Initialize(OptionsItemType.EnableAutoHighlightMyChunks);
        }

        private void EnableNotificationsOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableNotifications);
            Initialize(OptionsItemType.EnableNotifications);
        }

        private void EnableTutorialOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.EnableTutorial);
            Initialize(OptionsItemType.EnableTutorial);
        }

        private void MedievalTextureOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.MedievalTexture);
            Initialize(OptionsItemType.MedievalTexture);
        }

        private void ModernTextureOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.ModernTexture);
            Initialize(OptionsItemType.ModernTexture);
        }

        private void TechnologyTextureOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.TechnologyTexture);
            Initialize(OptionsItemType.TechnologyTexture);
        }

        private void TronTextureOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.TronTexture);
            Initialize(OptionsItemType.TronTexture);
        }

        private void DefaultTextureOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.DefaultTexture);
            Initialize(OptionsItemType.DefaultTexture);
        }

        private void DisableNightOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.DisableNight);
            Initialize(OptionsItemType.DisableNight);
        }

        private void HorizontalMovementOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.HorizontalMovementMode);
            Initialize(OptionsItemType.HorizontalMovementMode);
        }

        private void HideMovePadOnClicked()
        {
            OnClickableOptionsItemClicked(OptionsItemType.HideMovePad);
            Initialize(OptionsItemType.HideMovePad);
        }

        private void SplitControlsOnClick()
        {
            OnClickableOptionsItemClicked(OptionsItemType.SplitControls);
            Initialize(OptionsItemType.SplitControls);
        }

        /// <summary>
        /// Slider handlers forward the raw slider value without rescaling it to model units and
        /// without refreshing the widgets.
        /// </summary>
        private void ViewDistanceOnChanged(float value)
        {
            OnSliderOptionsItemChanged(OptionsItemType.ViewDistance, value);
        }

        private void FieldOfViewOnChanged(float value)
        {
            OnSliderOptionsItemChanged(OptionsItemType.FieldOfView, value);
        }

        /// <summary>
        /// The int comes from the named-value slider. Which value it is depends on the set passed
        /// to Initialize.
        /// </summary>
        private void HighlightRentedChunksOnChanged(int value)
        {
            OnNamedValuesSliderOptionsItemChanged(OptionsItemType.HighlightRentedChunks, value);
        }

        private void ThirdPersonCameraOnChanged(int value)
        {
            OnNamedValuesSliderOptionsItemChanged(OptionsItemType.ThirdPersonCameraDistance, value);
        }

        private void SetAuthPasswordButtonState(bool state)
        {
            // Returns when the row is already in the requested state. This invariant stops the
            // neighbour offsets below from being applied twice and building up.
            if (_userAuthPassword.Obj.activeSelf == state)
            {
                return;
            }

            _userAuthPassword.Obj.SetActive(state);

            var skinTransform = _skin.Obj.Transform;
            // Showing the row moves the skin, restore-defaults, notification and parental-control
            // rows down by the row icon's height, and hiding it moves them back up by the same
            // amount. For example, a 100-pixel icon shifts each of them 100 units.
            skinTransform.LocalPosition = skinTransform.LocalPosition + _userAuthPassword.Icon.height * (state ? Vector3.down : Vector3.up);

            var defaultButtonTransform = _restoreDefaults.Obj.Transform;
            defaultButtonTransform.LocalPosition = defaultButtonTransform.LocalPosition + _userAuthPassword.Icon.height * (state ? Vector3.down : Vector3.up);

            
            var notificationTransform = _enableNotifications.Obj.Transform;
            notificationTransform.LocalPosition = notificationTransform.LocalPosition + _userAuthPassword.Icon.height * (state ? Vector3.down : Vector3.up);

            var parentalControlTransform = _parentalControl.Obj.Transform;
            parentalControlTransform.LocalPosition = parentalControlTransform.LocalPosition + _userAuthPassword.Icon.height * (state ? Vector3.down : Vector3.up);
        }
    }
}
