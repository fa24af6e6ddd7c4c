/*
 * Moves an entity's bounding box through the map one step at a time, resolves collisions against
 * block boxes, and keeps the movement state other code reads: grounded and collision flags, fall
 * distance and the next position. MoveEntity scales the requested motion for cobwebs and slime,
 * stops sneaking players from walking off edges, clips the motion axis by axis, then may retry the
 * move raised by the owner's StepHeight. The environment properties query the map on each access,
 * so they follow the owner's position and box at that moment.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Model.Options;
using Planet.Service.Tools;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Moving of any entity without living rules.
    /// </summary>
    public class MovingEntityComponent : IMovingEntityComponent
    {
        /// <summary>
        /// Answers block and material queries for the environment properties; collision queries in
        /// MoveEntity go through _owner.Map instead.
        /// </summary>
        private readonly Map.IMap _map;
        private readonly IEntity _owner;
        private readonly ISetupProtocolSettings _protocolSettings;

        public MovingEntityComponent(IEntity owner, Map.IMap map, IToolsService toolsService)
        {
            _owner = owner;
            _map = map;
            // Settings are read once here; their GravityAcceleration is used to recognise a plain
            // gravity step and to compute the slime bounce.
            _protocolSettings = toolsService.SetupProtocolSettings;
            // Motion starts at zero; MoveEntity only ever rewrites its Y component, after a
            // vertical collision.
            Motion = UnityEngine.Vector3.zero;
        }

        /// <summary>
        /// Distance on which entity is falling.
        /// </summary>
        public float FallDistance { get; set; }

        /// <summary>
        /// Indicates whether the entity is collided horizontally.
        /// </summary>
        public bool IsCollidedHorizontally { get; private set; }

        /// <summary>
        /// Indicates whether the entity is collided vertically.
        /// </summary>
        public bool IsCollidedVertically { get; private set; }

        /// <summary>
        /// Indicates whether the entity is stay on the block.
        /// </summary>
        public bool IsGrounded { get; set; }

        /// <summary>
        /// Indicates whether the entity is in a cobwebs.
        /// </summary>
        public bool IsInCobweb
        {
            get
            {
                // Tests the material of the cell holding the owner's integer position; IsInLava
                // and IsInWater test the same cell, so at most one of the three is true at a time.
                return _map.GetBlockMaterial(_owner.Position3I.X, _owner.Position3I.Y, _owner.Position3I.Z)
                       == BlockMaterial.Web;
            }
        }

        /// <summary>
        /// Indicates whether the entity is on the gooey block.
        /// </summary>
        public bool IsOnSlimeBlock
        {
            get
            {
                // Looks one block below the cell holding the bottom of the box, under the box
                // centre: with MinY 64.0 that is row floor(64.0) - 1 = 63. It compares a block id,
                // while the cobweb, lava and water checks compare materials.
                return _map.GetBlockData(UnityEngine.MathU.FloorToInt(_owner.BoundingBox.Center.x), 
                    UnityEngine.MathU.FloorToInt(_owner.BoundingBox.MinY) - 1,
                    UnityEngine.MathU.FloorToInt(_owner.BoundingBox.Center.z)).Id == BlockFactory.SlimeBlockId;
            }
        }

        /// <summary>
        /// Indicates whether the entity is in lava.
        /// </summary>
        public virtual bool IsInLava
        {
            get
            {
                return _map.GetBlockMaterial(_owner.Position3I.X, _owner.Position3I.Y, _owner.Position3I.Z)
                       == BlockMaterial.Lava;
            }
        }

        /// <summary>
        /// Indicates whether the entity is in water.
        /// </summary>
        public bool IsInWater
        {
            get
            {
                return _map.GetBlockMaterial(_owner.Position3I.X, _owner.Position3I.Y, _owner.Position3I.Z)
                       == BlockMaterial.Water;
            }
        }

        /// <summary>
        /// Indicates whether the entity move backward.
        /// </summary>
        public bool IsMoveBackward
        {
            get
            {
                // Converts yaw to radians and reduces it modulo about 2π; C# % keeps the sign, so
                // a negative yaw stays negative when passed to GetCardinalDirectionByRotation.
                float angle = _owner.Rotation.y * UnityEngine.MathU.Deg2Rad % 6.283186f;
                // Motion counts as backward when its component on the facing axis points against
                // the facing: facing North that is negative Z, facing East negative X. Any other
                // direction value gives false.
                switch (angle.GetCardinalDirectionByRotation())
                {
                    case CardinalDirections.North:
                        return Motion.z < 0;
                    case CardinalDirections.South:
                        return Motion.z > 0;
                    case CardinalDirections.East:
                        return Motion.x < 0;
                    case CardinalDirections.West:
                        return Motion.x > 0;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether the entity is on the ladder.
        /// </summary>
        public virtual bool IsOnLadder
        {
            get
            {
                // Samples the cell holding the feet: X and Z from the owner's position, Y from the
                // bottom of the box. For example, position (10.7, y, -2.3) with MinY 64.0 gives
                // cell (10, 64, -3).
                int x = UnityEngine.MathU.FloorToInt(_owner.Position.x);
                int y = UnityEngine.MathU.FloorToInt(_owner.BoundingBox.MinY);
                int z = UnityEngine.MathU.FloorToInt(_owner.Position.z);
                return _map.GetBlockData(x, y, z).Id == BlockFactory.LadderId;
            }
        }

        /// <summary>
        /// Gets or sets the value of the motion entity by components.
        /// </summary>
        public UnityEngine.Vector3 Motion { get; set; }

        /// <summary>
        /// Gets or sets the position of the entity after next calculations in next frame.
        /// </summary>
        public UnityEngine.Vector3 NextPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the entity moves without collisions.
        /// </summary>
        public bool NoClip { get; set; }

        /// <summary>
        /// Gets the value of the distance the entity can fall without a health problem.
        /// </summary>
        public virtual int SafeDistance
        {
            // Default threshold of 3; the property is virtual so subtypes can change it.
            get { return 3; }
        }

        /// <summary>
        /// Moves entity on map without collisions or with collisions.
        /// </summary>
        /// <param name="motionX">The motion on X axis.</param>
        /// <param name="motionY">The motion on Y axis.</param>
        /// <param name="motionZ">The motion on Z axis.</param>
        public void MoveEntity(float motionX, float motionY, float motionZ)
        {
            // NoClip moves the box by the full motion and refreshes NextPosition. It returns
            // before collision flags, IsGrounded, fall distance and Motion are touched, so they
            // keep their last values.
            if (NoClip)
            {
                _owner.BoundingBox.Offset(motionX, motionY, motionZ);
                NextPosition = new UnityEngine.Vector3(
                    (_owner.BoundingBox.MinX + _owner.BoundingBox.MaxX) * 0.5F,
                    _owner.BoundingBox.MinY,
                    (_owner.BoundingBox.MinZ + _owner.BoundingBox.MaxZ)*0.5F);
                return;
            }

            // Cobweb takes priority over slime. Inside a web, horizontal motion drops to a quarter
            // and vertical to 5%, so (0.4, -0.6, 0) becomes (0.1, -0.03, 0). On slime only X and Z
            // are quartered.
            if (IsInCobweb)
            {
                motionX *= 0.25F;
                motionY *= 0.05F;
                motionZ *= 0.25F;
            }
            else if (IsOnSlimeBlock)
            {
                motionX *= 0.25F;
                motionZ *= 0.25F;
            }

            // The relative values keep the motion as requested after that scaling; comparing them
            // with the clipped motion later decides the collision flags, grounding and whether to
            // try a step.
            float relativeMotionX = motionX;
            float relativeMotionY = motionY;
            float relativeMotionZ = motionZ;

            // Snapshot of the box before any movement; the step-up retry starts from it.
            AABB offsetAabb = _owner.BoundingBox.Copy();
            IPlayer player = _owner as IPlayer;

            // Edge guard for a grounded, sneaking player: horizontal motion shrinks until the box,
            // moved by it and 1 down, still overlaps blocks, so the player cannot walk off a
            // ledge.
            bool playerOnGround = IsGrounded && player != null && player.IsSneaking;
            if (playerOnGround)
            {
                while (!UnityEngine.MathU.Approximately(motionX, 0f, 0.000001f)
                       && !_owner.Map.CollidedWithBlocks(_owner.BoundingBox.GetOffsetBoundingBox(motionX, -1.0f, 0f)))
                {
                    // AdjustCoordinate moves the value 0.05 toward zero and snaps to zero inside
                    // [-0.05, 0.05): 0.12 becomes 0.07, then 0.02, then 0. Updating the relative
                    // value as well keeps this trim from counting as a horizontal collision.
                    motionX = AdjustCoordinate(motionX, 0.05f);
                    relativeMotionX = motionX;
                }

                while (!UnityEngine.MathU.Approximately(motionZ, 0f, 0.000001f)
                       && !_owner.Map.CollidedWithBlocks(_owner.BoundingBox.GetOffsetBoundingBox(0f, -1.0f, motionZ)))
                {
                    motionZ = AdjustCoordinate(motionZ, 0.05f);
                    relativeMotionZ = motionZ;
                }

                // The combined check covers diagonal moves where each axis alone still has floor
                // below but the corner they reach together does not; both axes then shrink
                // together.
                while (!UnityEngine.MathU.Approximately(motionX, 0f, 0.000001f)
                       && !UnityEngine.MathU.Approximately(motionZ, 0f, 0.000001f)
                       && !_owner.Map.CollidedWithBlocks(
                           _owner.BoundingBox.GetOffsetBoundingBox(motionX, -1.0f, motionZ)))
                {
                    motionX = AdjustCoordinate(motionX, 0.05f);
                    motionZ = AdjustCoordinate(motionZ, 0.05f);
                    relativeMotionX = motionX;
                    relativeMotionZ = motionZ;
                }
            }

            // Block boxes around the box swept by the full motion are gathered once. Y, X and Z
            // are then clipped in that order, and the box is offset after each axis, so horizontal
            // clipping is tested at the already adjusted height.
            List<AABB> boundingBoxes = _owner.Map.GetCollidingBoundingBoxes(
                _owner.BoundingBox.AddCoord(motionX, motionY, motionZ));
            for (var i = 0; i < boundingBoxes.Count; i++)
            {
                motionY = boundingBoxes[i].CalculateYOffset(_owner.BoundingBox, motionY);
            }

            _owner.BoundingBox.Offset(0.0F, motionY, 0.0F);

            for (var i = 0; i < boundingBoxes.Count; i++)
            {
                motionX = boundingBoxes[i].CalculateXOffset(_owner.BoundingBox, motionX);
            }

            _owner.BoundingBox.Offset(motionX, 0.0F, 0.0F);

            for (var i = 0; i < boundingBoxes.Count; i++)
            {
                motionZ = boundingBoxes[i].CalculateZOffset(_owner.BoundingBox, motionZ);
            }

            _owner.BoundingBox.Offset(0.0F, 0.0F, motionZ);

            // Precedence makes this IsGrounded || (Y was clipped && the requested Y equals
            // GravityAcceleration). An entity whose plain gravity step was stopped this frame can
            // therefore step up before IsGrounded is set.
            bool onGroundState = IsGrounded || !UnityEngine.MathU.Approximately(motionY, relativeMotionY, 0.000001f)
                   && UnityEngine.MathU.Approximately(relativeMotionY, _protocolSettings.GravityAcceleration, 0.000001f);

            // Step-up is skipped for a jumping player, when StepHeight is not positive, when not
            // on the ground, and when X and Z both moved as requested.
            if (player == null || !player.IsJumping)
            {
                if (_owner.StepHeight > 0f && onGroundState)
                {
                    if (!UnityEngine.MathU.Approximately(motionX, relativeMotionX, 0.000001f) 
                        || !UnityEngine.MathU.Approximately(motionZ, relativeMotionZ, 0.000001f))
                    {
                        // Keeps the normal collision result so it can be restored if stepping
                        // gains no horizontal distance.
                        float tempMotionX = motionX;
                        float tempMotionY = motionY;
                        float tempMotionZ = motionZ;
                        motionX = relativeMotionX;
                        motionY = _owner.StepHeight;
                        motionZ = relativeMotionZ;
                        AABB normalBoundingBox = _owner.BoundingBox.Copy();
                        // Restarts from the pre-move box and gathers boxes around the requested
                        // horizontal motion raised by StepHeight.
                        _owner.BoundingBox.SetBounds(offsetAabb);

                        boundingBoxes = _owner.Map.GetCollidingBoundingBoxes(
                            _owner.BoundingBox.AddCoord(relativeMotionX, motionY, relativeMotionZ));
                        // First candidate: the rise is limited by obstacles over the whole
                        // horizontal span, because stepBoundingBox is the start box expanded by
                        // the requested X and Z; X and Z are then clipped at that height.
                        AABB stepBoundingBox1 = _owner.BoundingBox.Copy();

                        AABB stepBoundingBox = stepBoundingBox1.AddCoord(relativeMotionX, 0.0F, relativeMotionZ);
                        float offsetMotionY = motionY;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            offsetMotionY = boundingBoxes[i].CalculateYOffset(stepBoundingBox, offsetMotionY);
                        }

                        stepBoundingBox1.Offset(0.0F, offsetMotionY, 0.0F);
                        float offsetMotionX = relativeMotionX;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            offsetMotionX = boundingBoxes[i].CalculateXOffset(stepBoundingBox1, offsetMotionX);
                        }

                        stepBoundingBox1.Offset(offsetMotionX, 0.0F, 0.0F);
                        float offsetMotionZ = relativeMotionZ;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            offsetMotionZ = boundingBoxes[i].CalculateZOffset(stepBoundingBox1, offsetMotionZ);
                        }

                        stepBoundingBox1.Offset(0.0F, 0.0F, offsetMotionZ);
                        // Second candidate: the rise is limited only by obstacles above the start
                        // box itself, then X and Z are clipped from there, so it can rise higher
                        // than the first when something overhangs the path.
                        AABB reverseStepBoundingBox = _owner.BoundingBox.Copy();
                        float tryMotionY = motionY;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            tryMotionY = boundingBoxes[i].CalculateYOffset(reverseStepBoundingBox, tryMotionY);
                        }

                        reverseStepBoundingBox.Offset(0.0F, tryMotionY, 0.0F);
                        float tryMotionX = relativeMotionX;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            tryMotionX = boundingBoxes[i].CalculateXOffset(reverseStepBoundingBox, tryMotionX);
                        }

                        reverseStepBoundingBox.Offset(tryMotionX, 0.0F, 0.0F);
                        float tryMotionZ = relativeMotionZ;

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            tryMotionZ = boundingBoxes[i].CalculateZOffset(reverseStepBoundingBox, tryMotionZ);
                        }

                        reverseStepBoundingBox.Offset(0.0F, 0.0F, tryMotionZ);

                        // The candidate with the longer horizontal travel wins, and ties go to the
                        // second. motionY is set to minus its rise so the next pass lowers the box
                        // back onto whatever lies beneath.
                        if (offsetMotionX * offsetMotionX + offsetMotionZ * offsetMotionZ 
                            > tryMotionX * tryMotionX + tryMotionZ * tryMotionZ)
                        {
                            motionX = offsetMotionX;
                            motionZ = offsetMotionZ;
                            motionY = -offsetMotionY;
                            _owner.BoundingBox.SetBounds(stepBoundingBox1);
                        }
                        else
                        {
                            motionX = tryMotionX;
                            motionZ = tryMotionZ;
                            motionY = -tryMotionY;
                            _owner.BoundingBox.SetBounds(reverseStepBoundingBox);
                        }

                        for (var i = 0; i < boundingBoxes.Count; i++)
                        {
                            motionY = boundingBoxes[i].CalculateYOffset(_owner.BoundingBox, motionY);
                        }

                        // Applies the clipped downward move, so the entity ends on the step rather
                        // than at full StepHeight.
                        _owner.BoundingBox.SetBounds(_owner.BoundingBox.Offset(0.0F, motionY, 0.0F));

                        // A step is kept only if it beats the normal result. For example, a wall
                        // cut X from 0.2 to 0 and the raised try travels 0.2; 0 >= 0.04 fails, so
                        // the step stays. With equal travel the normal motion and box are
                        // restored.
                        if (tempMotionX * tempMotionX + tempMotionZ * tempMotionZ 
                            >= motionX * motionX + motionZ * motionZ)
                        {
                            motionX = tempMotionX;
                            motionY = tempMotionY;
                            motionZ = tempMotionZ;
                            _owner.BoundingBox.SetBounds(normalBoundingBox);
                        }
                    }
                }
            }

            // NextPosition is the bottom centre of the box; the owner's position itself is not
            // written in this method.
            NextPosition = new UnityEngine.Vector3((_owner.BoundingBox.MinX + _owner.BoundingBox.MaxX) * 0.5F,
                _owner.BoundingBox.MinY, (_owner.BoundingBox.MinZ + _owner.BoundingBox.MaxZ) * 0.5F);
            // After a kept step, these compare the request with the stepped motion, where motionY
            // is the downward settle rather than the raise.
            IsCollidedHorizontally = !UnityEngine.MathU.Approximately(relativeMotionX, motionX, 0.000001f) 
                || !UnityEngine.MathU.Approximately(relativeMotionZ, motionZ, 0.000001f);
            IsCollidedVertically = !UnityEngine.MathU.Approximately(relativeMotionY, motionY, 0.000001f);
            // Grounded means a downward request was cut short; upward or unclipped motion clears
            // it. OnGrounded runs only on the change from airborne to grounded, and only for
            // owners with gravity.
            bool newGroundState = !UnityEngine.MathU.Approximately(relativeMotionY, motionY, 0.000001f) && relativeMotionY < 0f;

            if (!IsGrounded && newGroundState && _owner.IsGravity)
            {
                OnGrounded();
            }

            IsGrounded = newGroundState;
            // IsGrounded is updated first, so the landing frame pays out FallDistance; IsInCobweb
            // is read again at the owner's current cell.
            CalculateFallDistance(motionY, IsInCobweb);

            if (IsCollidedVertically)
            {
                // A vertical hit zeroes Motion.y. The exception is a grounded, non-sneaking entity
                // on slime, which gets -Motion.y plus half of GravityAcceleration, reversing its
                // vertical motion as a bounce.
                motionY = IsOnSlimeBlock && !(player != null && player.IsSneaking) && IsGrounded
                    ? -Motion.y + _protocolSettings.GravityAcceleration / 2f : 0f;
                Motion = new UnityEngine.Vector3(Motion.x, motionY, Motion.z);
            }
        }

        private float AdjustCoordinate(float coord, float offset)
        {
            // Values in [-offset, offset) become 0, so -0.05 snaps to zero directly while 0.05
            // reaches zero through the subtraction branch.
            if (coord < offset && coord >= -offset)
            {
                coord = 0f;
            }
            else if (coord > 0f)
            {
                coord -= offset;
            }
            else
            {
                coord += offset;
            }

            return coord;
        }

        private void CalculateFallDistance(float motionY, bool resetFallDistance)
        {
            // Landing passes the accumulated distance to _owner.Fall, except on slime, and clears
            // FallDistance in both cases. Airborne downward motion adds its magnitude, so six
            // ticks of -0.5 total 3. Airborne upward motion leaves it unchanged.
            if (IsGrounded)
            {
                if (FallDistance > 0f)
                {
                    if (!IsOnSlimeBlock)
                    {
                        _owner.Fall(FallDistance);
                    }

                    FallDistance = 0f;
                }
            }
            else if (motionY < 0f)
            {
                FallDistance -= motionY;
                if (resetFallDistance)
                {
                    // Inside a cobweb the running total is clamped to [0, 2].
                    FallDistance = UnityEngine.MathU.Clamp(FallDistance, 0f, 2f);
                }
            }
        }

        private void OnGrounded()
        {
            // Forwards the landing notification to the owner.
            _owner.ProcessGrounded();
        }
    }
}
