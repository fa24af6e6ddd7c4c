using System;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Base contract for anything with a position, rotation and bounding box in the map.
    /// </summary>
    public interface IEntity
    {
        #region fields

        long Id { get; set; }

        AABB BoundingBox { get; set; }

        Vector3 Rotation { get; set; }

        Vector3 Position { get; set; }

        /// <summary>
        /// Position rounded to whole block coordinates.
        /// </summary>
        Vector3i Position3I { get; }

        bool Enabled { get; set; }

        Map.IMap Map { get; set; }

        bool IsGravity { get; set; }

        /// <summary>
        /// The argument is the fall distance counted in blocks.
        /// </summary>
        void Fall(float fallBlockCount);

        /// <summary>
        /// Maximum height the entity can step up without jumping.
        /// </summary>
        float StepHeight { get; }
        float Height { get; }
        float Width { get; }

        // this is a multiplier, e.g. 0.5 means that width of bounding box will be +0.5f blocks wider on all dimensions
        float ExpandWidthBoundingBox { get; }

        /// <summary>
        /// Sets the position and moves the bounding box with it, so the two stay in sync.
        /// </summary>
        void SetPositionAndBounds(Vector3 position);

        /// <summary>
        /// Raised when the entity lands on the ground.
        /// </summary>
        event Action Grounded;

        #endregion

        #region methods

        float GetCurrentRotationY();

        float GetCurrentRotationX();

        void ProcessGrounded();

        /// <summary>
        /// Set server position when server sent new position to sync client to server state. This updates <see cref="ServerLocalPosition" /> and <see cref="ServerChunkPosition" />.
        /// </summary>
        /// <param name="mapPosition"> new server map position </param>
        void SetServerPosition(Vector3 mapPosition);

        /// <summary>
        /// Chunk coordinate of the last position sent by the server.
        /// </summary>
        Vector2i ServerChunkPosition { get; }
        /// <summary>
        /// Server position local to ServerChunkPosition.
        /// </summary>
        Vector3 ServerLocalPosition { get; }
        AABB ServerPositionBoundingBox { get; }
        /// <summary>
        /// Overload that takes the protocol map position straight from the network.
        /// </summary>
        void SetServerPosition(pMapPosition mapPosition);

        #endregion
    }
}
