/*
 * Tutorial step that completes once the player has turned the view far enough. Each Look event
 * adds the change in the Euler x and y angles since the previous event, and either running total
 * above 50 ends the goal. CompleteGoal unsubscribes and zeroes all four fields.
 */
using Planet.Enums;
using Planet.Service.UserInput;
using UnityEngine;


namespace Planet.Model.Tutorial
{
    public class LookTutorialGoal : TutorialGoal
    {
        private float _diffX;
        private float _diffY;
        private float _prevX;
        private float _prevY;
        private readonly IUserInputService _userInputService;

        public LookTutorialGoal(IUserInputService userInputService)
        {
            _prevX = _prevY = _diffX = _diffY = 0;
            _userInputService = userInputService;
        }

        public override string Description
        {
            get { return LangResources.Tutorial.Look; }
        }

        public override void Activate()
        {
            _userInputService.Look += UserInputServiceOnLook;
        }

        private void UserInputServiceOnLook(Quaternion obj)
        {
            // A previous angle near 0 is treated as having no previous reading, so the first event
            // only records angles. Example: y goes 10, 40, 70, giving totals of 30 and then 60,
            // which completes the goal.
            if (!MathU.Approximately(_prevX, 0, 1e-06f))
            {
                _diffX += MathU.Abs(MathU.Abs(_prevX) - MathU.Abs(obj.eulerAngles.x));
            }

            if (!MathU.Approximately(_prevY, 0, 1e-06f))
            {
                _diffY += MathU.Abs(MathU.Abs(_prevY) - MathU.Abs(obj.eulerAngles.y));
            }

            _prevX = obj.eulerAngles.x;
            _prevY = obj.eulerAngles.y;

            if (MathU.Abs(_diffX) > 50 || MathU.Abs(_diffY) > 50)
            {
                CompleteGoal();
            }
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Look; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _userInputService.Look -= UserInputServiceOnLook;
            _prevX = _prevY = _diffX = _diffY = 0;
        }
    }
}
