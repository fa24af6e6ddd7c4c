/*
 * Tutorial step that completes once the player has moved far enough. At each block change it adds
 * SquareDistanceInProjectionTo between the previous and current positions, and completes when the
 * total exceeds 8. Activate subscribes to transform changes; CompleteGoal unsubscribes and resets
 * the stored position and total.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.View.Entity;
using protocol;
using UnityEngine;

namespace Planet.Model.Tutorial
{
    public class MovementTutorialGoal : TutorialGoal
    {
        private readonly IPlayerController _playerController;
        private Vector3 _prevPosition;
        private float _diffDistance;

        public MovementTutorialGoal(IPlayerController playerController)
        {
            _playerController = playerController;
        }

        private void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch,
            long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            if (!changedBlock)
            {
                return;
            }

            // A zero previous position means there is no reading yet, so it is set to the current
            // position and the first step adds nothing. A player reported exactly at the origin is
            // handled the same way.
            if (_prevPosition.Equals(Vector3.zero))
            {
                _prevPosition = at;
            }


            _diffDistance += _prevPosition.SquareDistanceInProjectionTo(at);
            _prevPosition = at;

            if (_diffDistance > 8)
            {
                CompleteGoal();
            }
        }

        public override string Description
        {
            get { return LangResources.Tutorial.Move; }
        }

        public override void Activate()
        {
            _playerController.TransformChanged += PlayerControllerOnTransformChanged;
        }


        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Movement; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _playerController.TransformChanged -= PlayerControllerOnTransformChanged;
            _prevPosition = Vector3.zero;
            _diffDistance = 0;
        }
    }
}
