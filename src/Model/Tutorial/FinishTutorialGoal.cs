/*
 * Tutorial step that completes when the player moves into a position where the block above has id
 * 90. It listens to the player's transform changes from Activate until CompleteGoal detaches the
 * handler.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Tutorial
{
    public class FinishTutorialGoal : TutorialGoal
    {
        private readonly IMap _map;

        private readonly IPlayerController _playerController;

        public FinishTutorialGoal(IPlayerController playerController, IMap map)
        {
            _playerController = playerController;
            _map = map;
        }

        public override string Description
        {
            get { return LangResources.Tutorial.Finish; }
        }

        public override void Activate()
        {
            _playerController.TransformChanged += PlayerControllerOnTransformChanged;
        }

        private void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch,
            long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
        {
            // Moves within the same block are ignored, so the map is queried only when the
            // player's block changes.
            if (!changedBlock)
            {
                return;
            }

            // Reads the block one unit up from the player's integer position, not the block at the
            // position itself.
            var position = _map.GetBlockData(_playerController.Position3I + Vector3i.Up);
            if (position.Id == 90)
            {
                CompleteGoal();
            }
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Finish; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);
            _playerController.TransformChanged -= PlayerControllerOnTransformChanged;
        }
    }
}
