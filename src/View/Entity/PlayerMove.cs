/*
 * Drives a player's locally simulated movement and reports it through events. The constructor
 * subscribes to a per-frame update and a fixed-rate tick. Each frame turns the body toward the
 * camera's yaw. Each tick first reports the position and rotation as they stand after the previous
 * tick's movement, then handles jumping and damping, applies input and water push, and raises
 * MoveEntity with the motion to apply. Nothing runs until Initialize supplies the head, camera and
 * body transforms, and Remove or Release unsubscribes.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using Planet.Model.Options;
using Planet.Model.Entity;

namespace Planet.View.Entity
{
    public class PlayerMove : IPlayerMove, IReleasable
    {
        /// <summary>
        /// Seconds over which the body's rotation blends toward the camera's yaw while strafing
        /// input is held.
        /// </summary>
        const float BodyTurnTime = 0.25f;
        const long MinDelayBetweenStepSound = 2500000L; // 0.25 seconds
		
        readonly IPlayer _player;
        readonly ISetupProtocolSettings _protocolSettings;

        ITransform _head;
        ITransform _camera;
        ITransform _body;
        /// <summary>
        /// Cooldown in ticks between repeated jumps; set to 10 after each jump and counted down
        /// once per tick.
        /// </summary>
        int _jumpTicks;
        float _turnBodyTime;
        float _lastSentRotationY;

        readonly IUnityEventService _unityEventService;
        readonly IToolsService _toolsService;
        readonly IWaterPush _waterPush;

        /// <summary>
        /// Block coordinates of the head at the last report, used to flag a block change.
        /// </summary>
        Vector3i _lastHeadPosition;
        Vector3 _lastSentPosition;

        bool _isGrounded;
        bool _isLanding;
        bool _sendingJumpMovement;
        /// <summary>
        /// Tick count times 50 at the last sent report, in the same scale CheckMoveEventPeriod
        /// compares against.
        /// </summary>
        long _lastMoveTime;
        long _lastPlayStepSoundTick;

        bool _isInitialized;

        public PlayerMove(IPlayer player , IUnityEventService unityEventService , IToolsService toolsService , IWaterPush waterPush)
        {
            _player = player;
            _unityEventService = unityEventService;
            _toolsService      = toolsService;
            _protocolSettings  = toolsService.SetupProtocolSettings;
            _waterPush         = waterPush;
			
            _unityEventService.Update += UnityEventServiceOnUpdate;
			_toolsService.TimeController.Tick += TimeControllerOnTick;
        }

        public Vector3 LastCenterPosition
        {
            // The reported position is the base of the bounding box, so half the player's height
            // is added to reach its middle.
            get { return _lastSentPosition + new Vector3(0 , _player.Height * 0.5f , 0); }
        } 



        void UnityEventServiceOnUpdate()
        {
            // Skips frames before Initialize, and skips when body and camera share one transform,
            // since the body would only be turned toward itself.
            if (_body == null || _camera == null || _body.Transform == _camera.Transform)
                return;

            if (MathU.Abs(_player.MoveStrafing) >= 0.01f)
            {
                // The blend factor grows with elapsed time; Quaternion.Lerp clamps it at 1, so
                // after 0.25 s of strafing the body simply follows the camera's yaw. Only the yaw
                // is kept, so the body stays upright.
                Quaternion rot = Quaternion.Lerp(_body.Rotation , _camera.Rotation , _turnBodyTime / BodyTurnTime);

                _body.Rotation = Quaternion.AngleAxis(rot.eulerAngles.y , Vector3.up);

                _turnBodyTime += Time.deltaTime;
            }
            else
                _turnBodyTime = 0;
        }



        public void Initialize(ITransform head, ITransform camera, ITransform body)
        {
            _head   = head;
            _camera = camera;
            _body   = body;

            // Resetting the move time lets the first report pass the rate limit at once.
            _lastMoveTime     = 0;

            _lastSentPosition   = _player.Position;
            _lastHeadPosition   = Vector3i.Unity2MapPosition(_head.Position);
            _lastSentRotationY  = _player.GetCurrentRotationY();

            _isInitialized = true;
        }

        public void Remove()
        {
            // Unsubscribing a handler that is no longer attached does nothing, so calling both
            // Remove and Release is harmless.
            _isInitialized = false;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            _unityEventService.Update -= UnityEventServiceOnUpdate;
        }



        public event Action Jumped;
		public event Action<BlockData> PlayStepSound;
		public event Action<float, float, float> MoveEntity;
		public event Action<Vector3, float, float, long, bool, bool?, pMovementType?> TransformChanged;


        /// <summary>
        /// Sends a TransformChanged report when position, yaw (by 0.01 or more), a pending landing
        /// or the caller's flag says something changed, at most once per
        /// MinTimeBetweenMoveActionMilliseconds.
        /// </summary>
        public void CheckPositionChange(bool isChangedBlock = false)
        {
            if(!_isInitialized)
                return;
            
            Vector3 playerBasePosition = new Vector3(_player.BoundingBox.Center.x , _player.BoundingBox.MinY , _player.BoundingBox.Center.z);

            float currentRotY   = _player.GetCurrentRotationY();
            float currentRotX   = _player.GetCurrentRotationX();
            // A landing stays pending from the tick the player touches ground until a report is
            // sent, because the early returns below leave it set and only a sent report clears it.
            _isLanding          = _player.IsGrounded && (!_isGrounded || _isLanding);
            _isGrounded         = _player.IsGrounded;

            if (_lastSentPosition.EqualTo(playerBasePosition) && !(MathU.Abs(currentRotY - _lastSentRotationY) >= 0.01f) && !_isLanding && !isChangedBlock)
                return;


            CheckPlayStepSound();

            // Rate limit; a skipped change is not lost, because the last sent state is unchanged
            // and the next tick compares against it again.
            if (!CheckMoveEventPeriod())
                return;
			
            // Touching ground ends a jump, so a later rise may again be reported as a jump.
            if (_isLanding)
                _sendingJumpMovement = false;

            pMovementType? movementType = pMovementType.movement_type_stand;

            if (_player.IsSneaking)
                movementType = pMovementType.movement_type_sneak;
            else if (_player.IsInWater || _player.IsInLava)
                movementType = pMovementType.movement_type_water;
            else if (_lastSentPosition.y + 0.05f < playerBasePosition.y && !_player.IsOnLadderOrOnVines && !_sendingJumpMovement)
            {
                // Standing on a block whose Id is 44 or 126, a rise is reported as a move instead
                // of a jump.
                if (_player.GetBlockStandingOn().Id == 44 || _player.GetBlockStandingOn().Id == 126)
                    movementType = pMovementType.movement_type_move;
                else
                {
                    movementType = pMovementType.movement_type_jump;
                    _sendingJumpMovement = true;
                }
            }
            else if (!_lastSentPosition.EqualTo(playerBasePosition))
            {
                // move or fall
                if (_player.IsGrounded || _player.IsOnLadderOrOnVines)
                    movementType = pMovementType.movement_type_move;
            }


            if (movementType != pMovementType.movement_type_stand && movementType != pMovementType.movement_type_jump)
                _sendingJumpMovement = false;

            // Without the current chunk loaded nothing is recorded, so the same change is tried
            // again on the next tick.
            if(!_player.Map.IsChunkPresent(_player.ChunkPosition))
                return;
            _lastSentRotationY = currentRotY;
            _lastSentPosition  = playerBasePosition;
            var headPos        = Vector3i.Unity2MapPosition(_head.Position);
            bool changedBlock  = _lastHeadPosition != headPos || isChangedBlock;
            _lastHeadPosition  = headPos;
            // Only the sent copy is clamped so the body stays between 0 and the chunk height;
            // _lastSentPosition keeps the real height for the next comparison.
            playerBasePosition.Set(playerBasePosition.x , MathU.Clamp(playerBasePosition.y , 0 , Chunk.SIZE_Y - _player.Height - 0.001f) , playerBasePosition.z);

            _lastMoveTime      = _toolsService.TimeController.Ticks * 50L;
			
			// The landing flag is sent as true or left null, never as false.
			bool? isLandingValue = null;
			if(_isLanding)
				isLandingValue = true;
			
			OnTransformChanged(playerBasePosition, currentRotY, currentRotX, _lastMoveTime, 
			                          changedBlock, isLandingValue , movementType);
			
            _isLanding          = false;
        }



        public void PlayerOnDamaged()
        {
			
        }

        /// <summary>
        /// Tick order matters: the report is made before this tick's motion is computed, so it
        /// reflects where the previous tick left the player.
        /// </summary>
        void TimeControllerOnTick()
        {
            if (!_player.Enabled || !_isInitialized)
                return;

            CheckPositionChange();

            if (_jumpTicks > 0)
                _jumpTicks--;

            // Components below 0.005 are zeroed so leftover damping does not drift the player
            // forever.
            float posX = MathU.Abs(_player.Motion.x) < 0.005f ? 0 : _player.Motion.x;
            float posY = MathU.Abs(_player.Motion.y) < 0.005f ? 0 : _player.Motion.y;
            float posZ = MathU.Abs(_player.Motion.z) < 0.005f ? 0 : _player.Motion.z;

            _player.Motion = new Vector3(posX , posY , posZ);
            if (_player.IsJumping)
            {
                if (!_player.IsInWater && !_player.IsInLava)
                {
                    bool canJump = _player.IsGrounded && _jumpTicks == 0;

                    // With gravity off the jump input lifts the player every tick it is held, but
                    // Jumped is raised only for a real grounded jump with gravity on.
                    if (canJump || !_player.IsGravity)
                    {
                        if (canJump && _player.IsGravity)
                            OnJumped();

                        Jump();
                        _jumpTicks = 10;
                    }
                }
                else
                {
                    // Holding jump in liquid swims upward: 0.01 per tick with the body in water
                    // and the head out, 0.04 otherwise.
                    _player.Motion = new Vector3(_player.Motion.x, _player.Motion.y + (_player.IsInWater && !_player.IsHeadInWater ? 0.01f : 0.04f), _player.Motion.z);
                }
            }
            else
                _jumpTicks = 0;

            if (_player.IsGravity)
                _player.IsMoveDown = false;

            // Descending with gravity off uses the jump speed downward, scaled like a jump.
            if (_player.IsMoveDown && !_player.IsGravity && !_player.IsInLava && !_player.IsInWater)
                _player.Motion = new Vector3(_player.Motion.x, -_player.JumpVelocity * Player.MaxWalkSpeedMultiplier, _player.Motion.z);

            Vector2 waterMovingForceVelocity = _waterPush.TryToPushByWater(0, 1, _player.Map, _player.Position3I, _player.Rotation.eulerAngles.y);

            MoveEntityWithHeading(_player.MoveStrafing + waterMovingForceVelocity.y , _player.MoveForward + waterMovingForceVelocity.x);

            if(_player.CurrentAttackTicks > 0)
                _player.CurrentAttackTicks--;
        }

        /// <summary>
        /// Adds input to motion, raises MoveEntity with the result, then applies damping and
        /// gravity for the next tick.
        /// </summary>
        void MoveEntityWithHeading(float strafe, float forward)
        {
            bool isInWater = _player.IsInWater;

            if (isInWater || _player.IsInLava)
            {
                if(isInWater)
                    _player.ResetFallDistance();
                float prevY = _player.Position.y;
                MoveFlying(strafe, forward, 0.02f);

                OnMoveEntity(_player.Motion.x, _player.Motion.y, _player.Motion.z);

                // Damping per tick is 0.8 in water and 0.5 in lava.
                _player.Motion *= (isInWater ? 0.8f : 0.5f);

                if (_player.IsGravity)
                {
                    if (!MathU.Approximately(strafe , 0.0f , 1E-06f) && MathU.Sign(strafe) > 0.0f && _player.IsHeadInWater)
                        _player.Motion = new Vector3(_player.Motion.x, _player.Motion.y + 0.02f, _player.Motion.z);
                    else
                        _player.Motion = new Vector3(_player.Motion.x, _player.Motion.y - 0.02f, _player.Motion.z);
                }
                else if(_player.IsMoveDown)
                    _player.Motion = new Vector3(_player.Motion.x, _player.Motion.y - 0.02f, _player.Motion.z);

                // When blocked sideways and the box raised by 0.6, less how far the player rose
                // this tick, fits free of blocks and liquid, the player is lifted with 0.3 so they
                // can climb out onto the bank.
                if (_player.IsCollidedHorizontally && IsOffsetPositionInLiquid(_player.Motion.x, _player.Motion.y + 0.6f - _player.Position.y + prevY, _player.Motion.z))
                {
                    _player.Motion = new Vector3(_player.Motion.x , 0.3f , _player.Motion.z);
                }
            }
            else
            {
                float slipperiness = GetSlipperiness();
                // For the airborne default 0.546, 0.546³ is about 0.16277136, so coef is about 1
                // and moveSpeed equals LandMovementFactor; a slipperier surface (larger value)
                // gives a smaller push.
                float coef = 0.16277136f / (slipperiness * slipperiness * slipperiness);
                float moveSpeed = _player.LandMovementFactor * coef;

                MoveFlying(strafe , forward , moveSpeed);

                slipperiness = GetSlipperiness();
                bool isOnLadderOrOnVines = _player.IsOnLadderOrOnVines;
                if (isOnLadderOrOnVines)
                {
                    // On ladders or vines horizontal speed is capped at 0.15, falling at 0.15,
                    // sneaking stops descent, and off the ground horizontal speed is halved.
                    float motionX = MathU.Clamp(_player.Motion.x, -0.15f, 0.15f);
                    float motionZ = MathU.Clamp(_player.Motion.z, -0.15f, 0.15f);
                    float motionY = _player.Motion.y;
                    _player.ResetFallDistance();

                    if (_player.Motion.y < -0.15f)
                        motionY = -0.15f;

                    if (_player.IsSneaking)
                    {
                        if (_player.Motion.y < 0.0f)
                            motionY = 0.0f;
                    }

                    if (!_player.IsGrounded)
                    {
                        motionX *= 0.5f;
                        motionZ *= 0.5f;
                    }

                    Vector3 motion = new Vector3(motionX , motionY , motionZ);
                    _player.Motion = motion;
                }

                OnMoveEntity(_player.Motion.x, _player.Motion.y, _player.Motion.z);

                // Pushing into a wall while on a ladder or vines climbs it at 0.2 per tick.
                if (_player.IsCollidedHorizontally && isOnLadderOrOnVines)
                    _player.Motion = new Vector3(_player.Motion.x , 0.2f , _player.Motion.z);

                if (_player.IsGravity)
                {
                    _player.Motion += new Vector3(0, _protocolSettings.GravityAcceleration, 0);
                }

                // With gravity off and no input, a factor of 0 stops all motion at once instead of
                // gliding.
                if (MathU.Approximately(strafe ,0.0f , 1E-06f) && MathU.Approximately(forward , 0.0f , 1E-06f) && !_player.IsGravity)
                    slipperiness = 0.0f;

                // Vertical motion is damped by slipperiness only when gravity is off; with gravity
                // it keeps the added acceleration.
                _player.Motion = new Vector3(_player.Motion.x * slipperiness, _player.IsGravity ? _player.Motion.y : _player.Motion.y * slipperiness, _player.Motion.z * slipperiness);
            }
        }

        float GetSlipperiness()
        {
            float slipperiness = 0.546f;
            if (_player.IsGrounded)
            {
                slipperiness = 0.546f;
                // The block sampled is the one under the centre of the player's feet.
                var block = _player.Map.GetBlock(MathU.FastFloor(_player.Position.x) , MathU.FastFloor(_player.BoundingBox.MinY) - 1 , MathU.FastFloor(_player.Position.z));
                if (block != null)
                {
                    slipperiness = block.Slipperiness * 0.91f;
                }
            }
            return slipperiness;
        }

        /// <summary>
        /// Input whose length is under 0.01 is ignored. A length below 1 is treated as 1, so small
        /// input keeps its size while larger input is scaled to length 1: strafe 1 and forward 1
        /// become about 0.707 each, then both are multiplied by coof.
        /// </summary>
        void MoveFlying(float strafe, float forward, float coof)
        {
            float floatVal = strafe * strafe + forward * forward;
            if (floatVal >= 1.0E-4F)
            {
                floatVal = MathU.Sqrt(floatVal);
                if (floatVal < 1.0F)
                {
                    floatVal = 1.0F;
                }
                floatVal = coof / floatVal;
                strafe *= floatVal;
                forward *= floatVal;

                if (_player.IsGravity)
                {
                    // 0.01745329 converts the camera's yaw from degrees to radians; with gravity
                    // the push is turned only by that yaw, so it stays horizontal.
                    float angle    = 0.01745329F * _camera.Rotation.eulerAngles.y;
                    float floatVal1 = MathU.Sin(angle);
                    float floatVal2 = MathU.Cos(angle);

                    Vector3 addVelocity = new Vector3(strafe * floatVal1 - forward * floatVal2, 0, forward * floatVal1 + strafe * floatVal2);
                    _player.Motion += addVelocity;
                }
                else
                {
                    Vector3 addVelocity = new Vector3(-forward, 0, strafe);
                    // With gravity off the push follows the full camera rotation, or just its yaw
                    // in HorizontalMovementMode.
                    Quaternion motionAngle = _player.HorizontalMovementMode ? Quaternion.Euler(0, _camera.Rotation.eulerAngles.y, 0) : _camera.Rotation;
                    _player.Motion += motionAngle * addVelocity;
                }
            }
        }

	    void CheckPlayStepSound()
	    {
		    if(_player.IsSneaking || !_player.IsGrounded)
			    return;

		    // A step sound needs motion above 0.01 squared speed, or above 0.001 in water, or
		    // above 0.008 while pulling a bow.
		    if (_player.Motion.sqrMagnitude <= 0.01f && (!_player.IsInWater || _player.Motion.sqrMagnitude <= 0.001f) && (!_player.IsBowPulling || _player.Motion.sqrMagnitude <= 0.008f))
			    return;

		    // DateTime ticks are 100 ns each, which is what MinDelayBetweenStepSound is measured
		    // in.
		    if(!_player.IsGravity || DateTime.Now.Ticks - _lastPlayStepSoundTick < MinDelayBetweenStepSound)
		        return;

	        BlockData blockData = _player.GetBlockStandingOn();
	        if (_player.IsInWater)
	            blockData = _player.Map.GetBlockData(_player.Position3I);

		    if(blockData.IsStub || blockData.IsEmpty)
			    return;

	        OnPlayStepSound(blockData);
		    _lastPlayStepSoundTick = DateTime.Now.Ticks;
		}

        bool IsOffsetPositionInLiquid(float x , float y , float z)
        {
            // Returns true only when the offset box collides with no block and touches no liquid.
            AABB boundingBox = _player.BoundingBox.GetOffsetBoundingBox(x , y , z);
            return !_player.Map.CollidedWithBlocks(boundingBox) && !_player.Map.IsAnyLiquid(boundingBox);
        }

	    bool CheckMoveEventPeriod()
	    {
		    // Example: with Ticks at 100 and _lastMoveTime 4900, 5000 − 4900 = 100 passes when the
		    // minimum is 100 or less.
		    return _toolsService.TimeController.Ticks * 50L - _lastMoveTime >= _player.MinTimeBetweenMoveActionMilliseconds;
	    }

        void Jump()
        {
            _sendingJumpMovement = false;
            // Half the gravity step is added to the jump velocity before scaling by
            // MaxWalkSpeedMultiplier.
            _player.Motion = new Vector3(_player.Motion.x , (_player.JumpVelocity + _protocolSettings.GravityAcceleration / 2f) * Player.MaxWalkSpeedMultiplier , _player.Motion.z);
		}

        #region Events

        void OnJumped()
	    {
		    // Copying the delegate first means a handler removed between the null check and the
		    // call cannot cause a null invocation.
		    Action temp = Jumped;
		    if (temp != null) temp();
	    }

        void OnPlayStepSound(BlockData blockData)
        {
            Action<BlockData> temp = PlayStepSound;
            if (temp != null) temp(blockData);
        }

        void OnMoveEntity(float x, float y, float z)
        {
            Action<float, float, float> temp = MoveEntity;
            if (temp != null)
            {
                temp(x, y, z);
            }
        }

        void OnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, 
                                bool changedBlock, bool? isLanding = null, pMovementType? movementType = null)
        {
            Action<Vector3, float, float, long, bool, bool?, pMovementType?> temp = TransformChanged;
            if (temp != null)
                temp(at, yaw, pitch, movedAtTime, changedBlock, isLanding, movementType);
        }

        #endregion
		
        #region Release
		
        /// <summary>
        /// Clears every event subscriber and unhooks both update sources; there are no child
        /// releasables, so null is returned.
        /// </summary>
        public IList<IReleasable> Release()
		{
            Jumped = null;
            MoveEntity = null;
            PlayStepSound = null;
            TransformChanged = null;
            _unityEventService.Update -= UnityEventServiceOnUpdate;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
			return null;
		}

        #endregion
    }
}
