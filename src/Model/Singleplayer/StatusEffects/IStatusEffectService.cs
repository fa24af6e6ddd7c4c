/*
 * Maps an item id and metadata, optionally reversed, to an effect type, and an effect type plus
 * item to its data.
 */
using Planet.Enums;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    /// <summary>
    /// Статус эффекты привязанные к пище/напиткам
    /// </summary>
    public interface IStatusEffectService : IReleasable
    {
        StatusEffectData GetEffectData(pStatusEffectType effectType, int id, int metadata = 0);
        pStatusEffectType GetEffectType(int id, int metadata = 0, bool isReverse = false);
    }
}
