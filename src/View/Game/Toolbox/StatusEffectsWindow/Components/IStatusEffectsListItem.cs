using Planet.View.Shared.StatusEffectItem;

namespace Planet.View.Game.Toolbox.StatusEffectsWindow.Components
{
    /// <summary>
    /// Pooled row of the status effects window showing one effect with its name and time left.
    /// </summary>
    public interface IStatusEffectsListItem : IStatusEffectItemBase
    {
    }
}
