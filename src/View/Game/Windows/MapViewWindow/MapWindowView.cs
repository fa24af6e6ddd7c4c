/*
 * Reads a teleport target from two text inputs and reports it to its controller, along with a home
 * action and a spawn-zone drop-down. Initialize puts a position into the inputs and into
 * LastCorrectCoordinates, builds the drop-down and selects a zone; SetLastMapPosition can later
 * rewrite the inputs and LastCorrectCoordinates together. Both button handlers do nothing while
 * ProcessFingerGestures is false, and it starts true in the constructor. Closing the window also
 * closes the drop-down, so its list is not left open.
 */
using System;
using System.Collections.Generic;
using Planet.Ads;
using Planet.Enums;
using Planet.Service.Localization;
using Planet.Tools.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.UIRootInheritor;
using protocol;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.Windows.MapViewWindow
{
    /// <summary>
    /// Map window: the chunk coordinates to teleport to, with a list of spawn zones. Teleport
    /// hands on the chunk typed in, or no chunk when the coordinates cannot be read; Home hands
    /// on nothing and sends the player to the spawn. The back button closes it like Escape.
    /// </summary>
    public class MapWindowView : OffsettableView, IMapWindowView
    {
        [Specify]
        private UIWidget _widget;

        [Specify("Background")]
        private UISprite _background;

        [Specify("Background/TopStrip/Label")]
        private UILabel _label;

        [Specify("Background/TopStrip/BackButton")]
        private UIButtonAdv _backButton;

        [Specify("Background/XInput")]
        private UIInput _xInput;

        [Specify("Background/ZInput")]
        private UIInput _zInput;

        [Specify("Background/TeleportButton")]
        private UIButtonAdv _teleportButton;

        [Specify("Background/HomeButton")]
        private UIButtonAdv _homeButton;

        [Specify("Background/SpawnZoneDropDown", CreateIfMissing = true)]
        private DropDown<pSpawnZone> _spawnZoneDropDown;

        public MapWindowView([Resource("Prefabs/View/Game/Windows/MapWindow", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            _widget.SetAnchor(uiRootInheritor.Transform);
            _backButton.Clicked += OnEscapePressed;
            _teleportButton.Clicked += TeleportButtonOnClicked;
            _homeButton.Clicked += HomeButtonOnClicked;
            _spawnZoneDropDown.Clicked += SpawnZoneDropDownOnClicked;
            // Any click on the background closes the drop-down, so an open list is dismissed by
            // tapping elsewhere in the window.
            UIEventListener.Get(_background.gameObject).onClick += go => _spawnZoneDropDown.Close();
            ProcessFingerGestures = true;
        }

        public event Action HomeButtonClick;

        public event Action<Vector2i?> TeleportButtonClick;

        public ITransform DropDownTransform
        {
            get { return _spawnZoneDropDown.ItemsTransform; }
        }

        /// <summary>
        /// Set by SetLastMapPosition and by a teleport whose two inputs both parse; a failed parse
        /// leaves it as it was.
        /// </summary>
        public Vector3i LastCorrectCoordinates { get; private set; }

        /// <summary>
        /// Off while a modal window is on top, so the map's buttons do nothing under it.
        /// </summary>
        public bool ProcessFingerGestures { get; set; }

        public void Initialize(Vector2i position, string teleportButtonText, MapType mapType, List<IDropDownItem<pSpawnZone>> list,
            pSpawnZone selectedSpawnZone)
        {
            _teleportButton.Label.text = teleportButtonText;
            // The position's X and Z become the inputs' text, and LastCorrectCoordinates gets Y 0.
            SetLastMapPosition(new Vector3i(position.X, 0, position.Z));
            _spawnZoneDropDown.Initialize(list, UIPopupList.Position.Below);
            // Only a given zone is selected; with null the drop-down stays as its Initialize left
            // it.
            if (selectedSpawnZone != null)
            {
                _spawnZoneDropDown.Update(selectedSpawnZone, selectedSpawnZone.name);
            }
        }

        public void SetLastMapPosition(Vector3i lastMapPosition)
        {
            LastCorrectCoordinates = lastMapPosition;
            _xInput.value = lastMapPosition.X.ToString();
            _zInput.value = lastMapPosition.Z.ToString();
        }

        /// <summary>
        /// The drop-down is closed before the window itself.
        /// </summary>
        public override void Close()
        {
            _spawnZoneDropDown.Close();
            base.Close();
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
        {
            return new List<OriginalAnchor> { new OriginalAnchor(_widget) };
        }

        protected override void UpdateLocalization()
        {
            _label.text = LangResources.Common.Map;
            _homeButton.Label.text = LangResources.ChunkRent.SpawnChunk;
        }

        private void TeleportButtonOnClicked()
        {
            if (!ProcessFingerGestures)
            {
                return;
            }
            int x;
            int z;
            Vector2i? target = null;
            // Both inputs must parse: "12" and "-7" give LastCorrectCoordinates (12, 0, -7) and
            // target (12, -7), while "12" and "abc", or an empty input, leave
            // LastCorrectCoordinates unchanged and send null, which the listener must handle.
            if (int.TryParse(_xInput.value, out x) && int.TryParse(_zInput.value, out z))
            {
                LastCorrectCoordinates = new Vector3i(x, 0, z);
                target = new Vector2i(x, z);
            }
            var handler = TeleportButtonClick;
            if (handler != null) handler(target);
        }

        private void HomeButtonOnClicked()
        {
            if (!ProcessFingerGestures)
            {
                return;
            }
            var handler = HomeButtonClick;
            if (handler != null) handler();
        }

        private void SpawnZoneDropDownOnClicked(pSpawnZone spawnZone)
        {
            // Picking a zone only changes the drop-down's shown selection; no event leaves the
            // view here.
            _spawnZoneDropDown.Update(spawnZone, spawnZone.name);
        }
    }
}
