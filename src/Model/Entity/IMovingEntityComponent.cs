/*
 * Moves an entity through the world. It keeps the motion, the next position and the fall distance,
 * and reports contact with ground, walls, ladders, cobweb, liquids and slime blocks. MoveEntity
 * takes the motion along each axis, and NoClip can be set as well.
 */
using UnityEngine;

namespace Planet.Model.Entity
{
    public interface IMovingEntityComponent
    {
        Vector3 Motion { get; set; }
        Vector3 NextPosition { get; set; }

        bool IsGrounded { get; set; }
        bool IsCollidedHorizontally { get; }
        bool IsCollidedVertically { get; }

        bool NoClip { get; set; }
        bool IsInCobweb { get; }
        float FallDistance { get; set; }

        bool IsOnLadder { get; }
        bool IsInLava { get; }
        bool IsInWater { get; }
        int SafeDistance { get; }
        bool IsOnSlimeBlock { get; }
        bool IsMoveBackward { get; }

        void MoveEntity(float motionX, float motionY, float motionZ);
    }
}
