/*
 * Looks up food stats and status effect types for an item id, with metadata defaulting to 0.
 */
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Food
{
    public interface ISingleplayerFoodService : IReleasable
    {
        FoodStats     GetStat(int id, int metadata = 0);
        List<protocol.pStatusEffectType> GetStatusEffect(int id, int metadata = 0);
    }
}
