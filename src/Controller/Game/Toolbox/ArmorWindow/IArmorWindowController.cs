/*
 * An armor toolbox window that raises ArmorChanged with the affected tool button. It also accepts
 * calls to refresh the weapon and to toggle the player renderer.
 */
using System;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.View.Shared.ToolButton;

namespace Planet.Controller.Game.Toolbox.ArmorWindow
{
    public interface IArmorWindowController : IToolboxWindowController
    {
        event Action<IToolButton> ArmorChanged;

        void UpdateWeapon();

        void EnablePlayerRenderer(bool state);
    }
}
