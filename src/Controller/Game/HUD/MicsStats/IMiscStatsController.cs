/*
 * Declares a misc stats widget keyed by MiscStatsType; Add pairs a type with a long time value,
 * and Remove drops an entry by type.
 */
using Planet.Enums.View;
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.MicsStats
{
    public interface IMiscStatsController : IWidgetController
    {
        void Add(MiscStatsType type, long time);
        void Remove(MiscStatsType type);
    }
}
