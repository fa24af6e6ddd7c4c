/*
 * A creative-mode toolbox that adds exactly one member to IToolboxController: deselecting a single
 * hotbar button.
 */
using Planet.View.Shared.ToolButton;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox
{
    public interface ICreativeToolboxController : IToolboxController
    {
        void DeselectHotbarButton(IToolButton button);
    }
}
