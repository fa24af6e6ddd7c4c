/*
 * Status effect item that also reports an int Width and can start blinking.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;

namespace Planet.View.Shared.StatusEffectItem
{
    public interface IStatusEffectItem : IStatusEffectItemBase
    {
        int Width { get; }

        void StartBlinking();
    }
}
