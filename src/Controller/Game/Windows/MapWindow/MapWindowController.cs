/*
 * Controls the map window. Show shifts the given position back by the coordinate offset, rebuilds
 * the spawn-zone dropdown items from the setup settings, picks a default zone and initializes the
 * view. The teleport and home buttons close the window and report through Closed: Positive with
 * the chosen coordinates, or Neutral with none. A non-forced close or escape reports Negative with
 * no position. Map finger gestures are switched off while a modal window is on top and switched
 * back on when it closes.
 */
namespace Planet.Controller.Game.Windows.MapWindow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Enums;
    using Planet.Enums.View;
    using Planet.Service.Tools;
    using Planet.Tools;
    using Planet.Tools.Map;
    using Planet.View;
    using Planet.View.Factory;
    using Planet.View.Game.Windows.MapViewWindow;
    using Planet.View.Shared.DropDown.DropDownItem;
    using protocol;
    using Uniject;
    using UnityEngine;
    using Uniject.Interface;

    public class MapWindowController : OffsettableViewController, IMapWindowController
    {
        private readonly IPoolableFactory<ISpawnZoneDropDownItem> _dropDownItemFactory;
        private readonly IToolsService _toolsService;

        private readonly IMapWindowView _view;
        /// <summary>
        /// Backing delegate for Closed; the add accessor resets it, so it holds at most the latest
        /// subscriber.
        /// </summary>
        private Action<WindowButtonType, Vector2i?> _closed;

        public MapWindowController(
            IMapWindowView view,
            IViewStack viewStack,
            IAdsToolsController adsToolsController,
            IPoolableFactory<ISpawnZoneDropDownItem> dropDownItemFactory,
            IToolsService toolsService)
            : base(viewStack, adsToolsController, view)
        {
            _dropDownItemFactory = dropDownItemFactory;
            _toolsService = toolsService;

            _view = view;
            _view.TeleportButtonClick += ViewOnTeleportButtonClick;
            _view.HomeButtonClick += ViewOnHomeButtonClick;
        }

        public event Action<WindowButtonType, Vector2i?> Closed
        {
            add
            {
                _closed = null;
                _closed += value;
            }

            remove
            {
                _closed -= value;
            }
        }

        public void Show(Vector2i position, string teleportButtonText, MapType mapType)
        {
            // The offset is removed, so the view receives the position without the coordinate
            // offset.
            position = _toolsService.CoordinatesOffsetService.RemoveOffset(position);
            List<IDropDownItem<pSpawnZone>> items = new List<IDropDownItem<pSpawnZone>>(_toolsService.SetupProtocolSettings.SpawnZones.Count);
            // Called before new items are created, so items from an earlier Show are handed back
            // to the factory first.
            _dropDownItemFactory.PutAll();

            pSpawnZone defaultSpawnZone = null;
            
            foreach (var item in _toolsService.SetupProtocolSettings.SpawnZones)
            {
                // When several zones are forced, the last one in the list becomes the default.
                if (item.is_forced) defaultSpawnZone = item;

                var dropDownItem = _dropDownItemFactory.Create();
                // The country prefix comes from the zone's first language entry.
                var multiLangString = Planet.Tools.Tools.GetCountryPrefix(item.language[0]);
                dropDownItem.Initialize(_view.DropDownTransform, item, item.name, multiLangString);
                items.Add(dropDownItem);
            }

            // The view is shown before the default is chosen. With no zones, the Close below runs
            // on a shown window, and listeners receive Negative.
            ShowView();

            // Fallback order: the forced zone, then the first zone whose languages contain the
            // locale prefix, then the first zone in the list.
            if (defaultSpawnZone == null)
            {
                defaultSpawnZone = _toolsService.SetupProtocolSettings.SpawnZones.FirstOrDefault(p => p.language.Contains(Planet.Tools.Tools.LocalePrefix));
                if (defaultSpawnZone == null)
                {
                    if (_toolsService.SetupProtocolSettings.SpawnZones.Count > 0)
                        defaultSpawnZone = _toolsService.SetupProtocolSettings.SpawnZones[0];
                    else
                    {
                        SLogger.LogError(SLogger.LogComponents.GUI, string.Format("There is no elements in SetupProtocolSettings.SpawnZones collection! For {0}! Closing MapWindow", mapType));
                        Close();
                        return;
                    }
                }
            }

            _view.Initialize(position, teleportButtonText, mapType, items, defaultSpawnZone);
            
        }

        public override void Close(bool forcibly = false)
        {
            base.Close(forcibly);
            if (!forcibly)
            {
                OnClosed();
            }
        }

        private void ViewOnHomeButtonClick()
        {
            // Calling base.Close skips this class's override, so only Neutral is reported and no
            // extra Negative follows.
            base.Close(false);
            OnClosed(WindowButtonType.Neutral);
        }

        private void ViewOnTeleportButtonClick(Vector2i? coords)
        {
            // Calling base.Close skips the override here too, so listeners see Positive with the
            // view's coordinates, which may be null.
            base.Close(false);
            OnClosed(WindowButtonType.Positive, coords);
        }

        public override void OnModalWindowClosed()
        {
            // Gestures resume before the base handles the modal close.
            _view.ProcessFingerGestures = true;
            base.OnModalWindowClosed();
        }

        public override void OnModalWindowShown()
        {
            _view.ProcessFingerGestures = false;
            base.OnModalWindowShown();
        }

        /// <summary>
        /// Escape runs a normal non-forced Close instead of the base escape handling, so listeners
        /// receive Negative.
        /// </summary>
        protected override void OnEscapePressed()
        {
            Close();
        }

        /// <summary>
        /// The defaults give the Negative, no-position result used by a plain close.
        /// </summary>
        private void OnClosed(WindowButtonType buttonType = WindowButtonType.Negative, Vector2i? position = null)
        {
            if (_closed != null)
                _closed.Invoke(buttonType, position);
        }
    }
}
