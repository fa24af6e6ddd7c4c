/*
 * Picks random target positions for a living entity or mob, either away from a position, toward
 * one, or without a reference point. Each returns Vector3?, so callers must handle no result.
 * isFall defaults to true.
 */
using Planet.Model.Map.Block.Data;
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

namespace Planet.Tools
{
    public interface IRandomPositionGenerator
    {
        Vector3? FindRandomTargetBlockAwayFrom(ILivingEntity livingEntity, int x, int z, Vector3 position, bool isFall = true);

        Vector3? FindRandomTargetBlockTowards(IMob mob, int x, int z, Vector3 targetPosition, bool isFall = true);

        Vector3? FindRandomTarget(IMob mob, int x, int z, bool isFall = true);
    }
}
