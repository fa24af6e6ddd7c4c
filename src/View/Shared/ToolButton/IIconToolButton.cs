/*
 * Tool button that also has an icon which can be shown, hidden or given a sprite name.
 */
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.ToolButton
{
    public interface IIconToolButton : IToolButton, IToolIcon
    {
        void ShowIcon();

        void HideIcon();

        void SetIconSprite(string sprite);
    }
}
