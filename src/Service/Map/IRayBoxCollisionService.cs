/*
 * Casts rays against map blocks and returns hit block positions, hit points and struck block
 * sides. Several methods take an optional fluid check and an optional set of block ids to ignore,
 * which are off or null by default.
 */
namespace Planet.Service.Map
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Tools;
    using Planet.Tools.Map;
    using UnityEngine;

    public interface IRayBoxCollisionService
    {
        /// <summary>
        /// Returns a Couple of a nullable block position and a nullable hit point, either of which
        /// may be null; lockY defaults to false.
        /// </summary>
        Couple<Vector3i?, Vector3?> Intersection(Ray ray, float distance, bool lockY = false, bool checkFluidCollision = false, HashSet<byte> ignoredBlocks = null);

        Vector3? IntersectionSphere(Ray ray, float distance, float radius, bool checkFluidCollision = false, HashSet<byte> ignoredBlocks = null);

        float RayBoxIntersection(Ray ray, Vector3 center, Vector3 size);

        /// <summary>
        /// The inside flag is the first argument, and the result is a nullable block position.
        /// </summary>
        Vector3i? Raycast(bool inside, Ray worldRay, float interactionDistance, bool checkFluidCollision = false, HashSet<byte> ignoredBlocks = null);

        /// <summary>
        /// This overload reports through out parameters: the hit block, a second nullable block
        /// position and the intersection point.
        /// </summary>
        void Raycast(Ray worldRay, out Vector3i? blockPos, out Vector3i? outBlockPos, out Vector3? intersectionPos);

        /// <summary>
        /// Works from a known intersection point and target block rather than from a ray.
        /// </summary>
        CardinalDirections GetBlockSide(Vector3 intersectionPos, Vector3i targetPos);

        /// <summary>
        /// Get intersection block side without bias.
        /// </summary>
        /// <param name="worldRay">Raycast ray</param>
        /// <returns>Block side</returns>
        CardinalDirections GetBlockSide(Ray worldRay);

        /// <summary>
        /// Get intersection block side
        /// </summary>
        /// <param name="worldRay">Raycast ray</param>
        /// <param name="interactionDistance">Intersection distance</param>
        /// <returns>Block side</returns>
        CardinalDirections GetBlockSide(Ray worldRay, float interactionDistance);
    }
}
