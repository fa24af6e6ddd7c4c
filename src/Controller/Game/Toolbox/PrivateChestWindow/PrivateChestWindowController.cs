/*
 * Private chest window whose behaviour comes entirely from ChestWindowController. The constructor
 * only forwards the private chest view and its dependencies, adding no logic of its own.
 */
using Planet.Controller.Entity;
using Planet.Controller.Game.Toolbox.ChestWindow;
using Planet.Controller.Shared.AdsTools;
using Planet.Model.Inventory;
using Planet.View;
using Planet.View.Game.Toolbox.PrivateChestWindow;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox.PrivateChestWindow
{
    public class PrivateChestWindowController : ChestWindowController, IPrivateChestWindowController
    {
        public PrivateChestWindowController(IPrivateChestWindowView view, IViewStack viewStack, IPlayerController playerController, IAdsToolsController adsToolsController)
            : base(view, viewStack, playerController, adsToolsController)
        {
            
        }
    }
}
