/*
 * Builds a main-menu panel where the user picks and edits a server address for each
 * non-singleplayer game mode, and turns SLogger components on or off. The constructor creates one
 * label per log component and wires the start button. Show builds the rows only on its first call,
 * one AddressInput per mode, then selects one row and destroys the row prefab. Pressing start, or
 * submitting any row, runs start. If start had to fill in a blank or shortcut entry, it stops
 * without committing. Otherwise it writes the addresses back into the modes and options, sets the
 * game and map types, assigns ConfigurationService.Server, hides the view and raises
 * ServerSelectionCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;
using Planet.Enums;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Configuration;
using Planet.Service.Options;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Extensions = Planet.Tools.Extensions.Extensions;

namespace Planet.View.SelectServer
{
    [UsedImplicitly]
    public class SelectServerView : TestableComponent
    {
        /// <summary>
        /// Template label for the log-component list. The All entry uses this object itself, while
        /// every other component gets an instantiated copy.
        /// </summary>
        [UsedImplicitly, Specify("Logger/Items/Component")]
        private UILabel _componentPrefab;

        /// <summary>
        /// Row template that createInput clones for each mode. Show destroys it once the rows
        /// exist.
        /// </summary>
        [UsedImplicitly, Specify("List/ScrollView/Container/Prefab")]
        private GameObject _inputPrefab;

        [UsedImplicitly, Specify("List/ScrollView/Container")]
        private Transform _inputsContainer;

        [UsedImplicitly, Specify("Logger/Items")]
        private UITableAdvanced _loggerTable;

        [UsedImplicitly, Specify("StartButton")]
        private UIButtonAdv _startButton;

        [UsedImplicitly, Specify("List/ScrollView")]
        private UIScrollViewAdv _uiScrollView;

        [UsedImplicitly, Specify]
        private UIWidget _widget;

        /// <summary>
        /// Holds every log-component label, including the template reused for All, so a click on
        /// All can repaint them all.
        /// </summary>
        private readonly List<UILabel> _components = new List<UILabel>();
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Rows in creation order. Index 0 is the fallback selection in both Show and start.
        /// </summary>
        private readonly List<AddressInput> _inputs;
        private readonly IOptionsService _optionsService;

        public SelectServerView([Resource("Prefabs/View/SelectServer", ScenePath = "UI Root/MainMenu")] TestableGameObject obj,
                                IOptionsService optionsService,
                                IUIRootInheritor uiRootInheritor,
                                IConfigurationService configurationService)
            : base(obj)
        {
            _optionsService = optionsService;
            _configurationService = configurationService;
            this.SetLocalScale(Vector3.one);
            _widget.SetAnchor(uiRootInheritor.Transform);
            _startButton.Clicked += StartButtonOnClicked;
            _inputs = new List<AddressInput>();
            // Each label's text is the enum name and its object name is the integer value.
            // LogComponentOnClick parses the text back, so the text must stay exactly the enum
            // name.
            foreach (SLogger.LogComponents logComponent in Enum.GetValues(typeof(SLogger.LogComponents)))
            {
                var label = logComponent == SLogger.LogComponents.All ? _componentPrefab : UnityEngine.Object.Instantiate(_componentPrefab).GetComponent<UILabel>();
                label.text = logComponent.ToString();
                label.name = ((int)logComponent).ToString();
                // Red marks an enabled component. All is red only when EnabledComponents equals
                // All exactly. Any other label is red when its flags share at least one bit with
                // EnabledComponents.
                label.color = logComponent == SLogger.LogComponents.All ? (SLogger.EnabledComponents == SLogger.LogComponents.All ? Color.red : Color.white) : ((SLogger.EnabledComponents & logComponent) != 0 ? Color.red : Color.white);
                // The handler reads the label from the clicked object, so the same lambda works
                // for every label.
                UIEventListener.Get(label.gameObject).onClick += go => LogComponentOnClick(go.GetComponent<UILabel>());
                label.cachedTransform.parent = _loggerTable.transform;
                label.cachedTransform.localScale = Vector3.one;
                _components.Add(label);
            }

            // On resize, the column count is the number of template-width labels that fit in the
            // widget, using integer division. For example, a width of 800 with labels 150 wide
            // gives 5 columns.
            _widget.onChange += () =>
                                {
                                    _loggerTable.columns = _widget.width / _componentPrefab.width;
                                    _loggerTable.Reposition();
                                };
        }

        /// <summary>
        /// Raised only by start, after the chosen server has been written to the configuration
        /// service.
        /// </summary>
        public event Action ServerSelectionCompleted;

        private void AddressInputOnSubmit()
        {
            start();
        }

        private void StartButtonOnClicked()
        {
            start();
        }

        public void Show()
        {
            Enabled = true;
            // Rows are built once. Later calls only re-enable the view, which also keeps
            // createInput from running after the prefab is destroyed.
            if (_inputs.Count > 0) return;

            GameObject last = null;
            // Row spacing is 1.1 times the label height plus the input height. For example, 30 +
            // 40 gives 77 units between stacked rows.
            var inputPrefabHeight = (_inputPrefab.transform.Find("Label").GetComponent<UILabel>().height + _inputPrefab.transform.Find("Input").GetComponent<UISprite>().height) * 1.1f;
            // Singleplayer modes get no row. Each row is placed below the previous one, and the
            // first call receives a null predecessor.
            foreach (var gameConfigurationMode in _configurationService.Configuration.Modes.Where(it => !it.IsSingleplayer))
            {
                var input = createInput(gameConfigurationMode);

                input.SetAfter(SetAfterDirection.Bottom, last, inputPrefabHeight);

                last = input.gameObject;
            }

            // With no multiplayer mode at all, a single synthetic CreativeRentable mode is shown.
            // It uses the first configured server, or the default address and port when the server
            // list is empty.
            if (_inputs.Count == 0)
            {
                var server = _configurationService.Configuration.Servers.FirstOrDefault();
                GameConfigurationMode mode = new GameConfigurationMode()
                                             {
                                                 Type = GlobalGameType.CreativeRentable,
                                                 Captions = new List<LocalizationCaptions>()
                                                            {
                                                                new LocalizationCaptions()
                                                                {
                                                                    LanguageCode = LanguageCode.EN,
                                                                    Top = "First from Servers (assumed as CreativeRentable)"
                                                                }
                                                            },
                                                 Server = server ?? new GameConfigurationServer()
                                                          {
                                                              Address = Constants.DefaultServer.First,
                                                              Port = Constants.DefaultServer.Second
                                                          }
                                             };

                createInput(mode);
            }

            // createInput pre-selects the row whose server is the same object as the configuration
            // service's server. If none matched, the row whose type maps to the last used game
            // type is chosen, else the first row.
            if (!_inputs.Any(i => i.Selected))
            {
                var lastConnectionGameType = _optionsService.Options.LastConnectionGameType;
                var input = _inputs.FirstOrDefault(i => i.Mode.Type.ToGameTypeMapType().First == lastConnectionGameType) ?? _inputs[0];
                input.Selected = true;
            }

            // Resets the scroll view after the rows were added, so the list starts from its
            // initial position.
            _uiScrollView.Reset();

            UnityEngine.Object.Destroy(_inputPrefab);
        }

        protected virtual void OnServerSelectionCompleted()
        {
            Action handler = ServerSelectionCompleted;
            if (handler != null) handler();
        }

        /// <summary>
        /// Clones the row template and hooks the row's Submit to start. The row starts selected
        /// when the mode's server is reference-equal to the configuration service's current server.
        /// </summary>
        private GameObject createInput(GameConfigurationMode mode)
        {
            var go = UnityEngine.Object.Instantiate(_inputPrefab);
            var input = new AddressInput(go, mode, _widget.width, _inputsContainer, ReferenceEquals(mode.Server, _configurationService.Server));
            input.Submit += AddressInputOnSubmit;
            _inputs.Add(input);
            // A saved per-mode override replaces the mode's server address and port in place and
            // is shown in the field. The row was built before this step, so its DefaultServer and
            // caption still show the configured address.
            if (_optionsService.Options.AkkaServerAddresses.ContainsKey(mode.Id))
            {
                var server = _optionsService.Options.AkkaServerAddresses[mode.Id];
                SLogger.Log(SLogger.LogComponents.GameConfiguration, () => $"{mode.CurrentCaptions.Top}: replaced server address from {mode.Server.FullAddress} to {server}");
                mode.Server.Address = server.First;
                mode.Server.Port = server.Second;
                input.Input.value = server.ToString();
            }
            return go;
        }

        /// <summary>
        /// White means disabled. A click flips the label between white and red, then ORs the
        /// component into EnabledComponents when it turns red, or XORs it when it turns white.
        /// </summary>
        private void LogComponentOnClick(UILabel go)
        {
            var b = go.color == Color.white;
            go.color = b ? Color.red : Color.white;
            var component = (SLogger.LogComponents)Enum.Parse(typeof(SLogger.LogComponents), go.text);
            // Clicking All repaints every label, All included, to All's new color.
            if (component == SLogger.LogComponents.All)
            {
                foreach (var uiLabel in _components)
                {
                    uiLabel.color = go.color;
                }
            }

            if (b)
            {
                SLogger.EnabledComponents |= component;
            }
            else
            {
                SLogger.EnabledComponents ^= component;
            }
        }

        private void start()
        {
            // b stays true only if no row's field was rewritten. Any rewrite leaves the view open
            // without committing, so a second press commits the value now shown.
            bool b = true;
            // Address used for the "test" shortcut, and only by Survival rows.
            var dev3 = new Couple<string, int>(@"test-survival.example", 443);
            foreach (var input in _inputs)
            {
                var type = input.Mode.Type;
                var uiInput = input.Input;
                var currentServer = input.Mode.Server.FullAddress;
                Couple<string, int> testServer;
                // Picks the "9" shortcut target per type: CreativeRenewable uses the mode's
                // current address, and the other supported types use fixed addresses. Unsupported
                // types are logged and skipped without clearing b.
                switch (type)
                {
                    case GlobalGameType.CreativeRentable:
                        testServer = new Couple<string, int>("192.168.0.109", 443);
                        break;
                    case GlobalGameType.CreativeRenewable:
                        testServer = currentServer;
                        break;
                    case GlobalGameType.OwnedRooms:
                    case GlobalGameType.Survival:
                        testServer = new Couple<string, int>("192.168.0.109", 25566);
                        break;
                    default:
                        SLogger.LogError(SLogger.LogComponents.GameConfiguration, $"Unsupported game type: {type}");
                        continue;
                }

                // A blank field is refilled with the mode's current address. For example, clearing
                // a Survival row's field and pressing start refills it and does not start.
                if (string.IsNullOrEmpty(uiInput.value))
                {
                    uiInput.value = currentServer.ToString();
                    b = false;
                }
                else if (uiInput.value == "9")
                {
                    uiInput.value = testServer.ToString();
                    b = false;
                }
                else if (uiInput.value == "test" && type == GlobalGameType.Survival)
                {
                    uiInput.value = dev3.ToString();
                    b = false;
                }
            }

            if (b)
            {
                // Starts at the first row so a result exists even if no toggle is on. The loop
                // then takes the last selected row it meets.
                AddressInput selectedInput = _inputs[0];
                foreach (var input in _inputs)
                {
                    Couple<string, int> server = new Couple<string, int>();
                    var mode = input.Mode;
                    // A parse failure or an unchanged address leaves the mode and options
                    // untouched. Otherwise the mode's server is updated, and the override is
                    // stored, or removed when the new value equals the row's DefaultServer.
                    if (server.Parse(input.Input.value) && server != mode.Server.FullAddress)
                    {
                        mode.Server.Address = server.First;
                        mode.Server.Port = server.Second;
                        if (Equals(server, input.DefaultServer))
                        {
                            _optionsService.Options.AkkaServerAddresses.Remove(mode.Id);
                        }
                        else
                        {
                            _optionsService.Options.AkkaServerAddresses[mode.Id] = server;
                        }
                    }

                    if (input.Selected) selectedInput = input;
                }

                // Persists the whole override dictionary after all rows were processed.
                _optionsService.SetAkkaServerAddresses(_optionsService.Options.AkkaServerAddresses);

                // CreativeRentable maps to Creative on Original, CreativeRenewable to Creative on
                // Islands, and Survival to Survival on Original. Any other type, such as
                // OwnedRooms, keeps Creative on Original.
                GlobalGameType globalGameType = selectedInput.Mode.Type;
                GameType gameType = GameType.Creative;
                MapType mapType = MapType.Original;
                switch (globalGameType)
                {
                    case GlobalGameType.CreativeRentable:
                        break;
                    case GlobalGameType.CreativeRenewable:
                        mapType = MapType.Islands;
                        break;
                    case GlobalGameType.Survival:
                        gameType = GameType.Survival;
                        break;
                }

                // The last game type is saved only when it changed. The map type is saved on every
                // commit.
                if (gameType != _optionsService.Options.LastConnectionGameType)
                {
                    _optionsService.SetLastGameType(gameType);
                    _optionsService.SetLastConnectionGameType(gameType);
                }

                _optionsService.SetLastMapType(mapType);

                // Logs only when the selected server object differs from the configuration
                // service's current one. The assignment below runs either way.
                if (!ReferenceEquals(_configurationService.Server, selectedInput.Mode.Server))
                {
                    SLogger.Log(SLogger.LogComponents.GameConfiguration,
                                () => $"ConfigurationService.Server and IsUpdateCritical" +
                                      $" is overridden by SelectServer view to {selectedInput.Mode.Server.FullAddress}");
                }

                ((ConfigurationService)_configurationService).Server = selectedInput.Mode.Server;
                // The view is hidden before ServerSelectionCompleted fires, so handlers already
                // see it disabled.
                Enabled = false;

                OnServerSelectionCompleted();
            }
        }

        /// <summary>
        /// One server row bound to a mode, made of a caption label, a selection toggle and an
        /// editable address field. Double-clicking the caption puts DefaultServer back into the
        /// field. Submitting the field raises Submit, which the view routes to start.
        /// </summary>
        private class AddressInput
        {
            private readonly UIToggle _toggle;

            public AddressInput(GameObject go, GameConfigurationMode mode, int width, Transform parent, bool selected)
            {
                Mode = mode;
                var tr = go.transform;
                tr.parent = parent;
                go.SetLocalScale(1f);
                go.SetActive(true);
                var label = tr.Find("Label").GetComponent<UILabel>();
                _toggle = tr.Find("Toggle").GetComponent<UIToggle>();
                Input = tr.Find("Input").GetComponent<UIInput>();
                // Captured from the mode at construction, so it stays fixed even after the mode's
                // server is changed later.
                DefaultServer = mode.Server.FullAddress;
                label.text = $"{mode.GetCaptions(LanguageCode.EN).Top} | {mode.Server.FullAddress}";
                Input.value = mode.Server.FullAddress.ToString();
                // The field sprite is 86% of the given width. For example, a width of 500 gives
                // 430.
                Input.GetComponent<UISprite>().width = (int)(width * 0.86f);
                _toggle.value = selected;
                // Critical urgency paints the caption red and Recommended yellow. Other values
                // keep the template's color.
                switch (mode.Server.UpdateUrgency)
                {
                    case ClientUpdateUrgency.Critical:
                        label.color = Color.red;
                        break;
                    case ClientUpdateUrgency.Recommended:
                        label.color = Color.yellow;
                        break;
                }

                EventDelegate.Add(Input.onSubmit, InputOnSubmit);
                UIEventListener.Get(label.gameObject).onDoubleClick += a => OnDoubleClick();
            }

            public event Action Submit;

            public Couple<string, int> DefaultServer { get; private set; }

            public UIInput Input { get; private set; }

            public GameConfigurationMode Mode { get; private set; }

            /// <summary>
            /// Reads and writes the toggle directly, so the toggle is the only selection state.
            /// </summary>
            public bool Selected
            {
                get { return _toggle.value; }
                set { _toggle.value = value; }
            }

            private void InputOnSubmit()
            {
                OnSubmit();
            }

            private void OnDoubleClick()
            {
                Input.value = DefaultServer.ToString();
            }

            private void OnSubmit()
            {
                Action handler = Submit;
                if (handler != null) handler();
            }
        }
    }
}
