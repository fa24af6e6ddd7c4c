/*
 * Tutorial step that completes after two FlyUp events with true. The second one schedules
 * completion through the delayed launcher with a delay of 750. CompleteGoal then unsubscribes and
 * resets both counters.
 */
using Planet.Controller;
using Planet.Enums;
using Planet.Service.UserInput;

namespace Planet.Model.Tutorial
{
    public class JumpTutorialGoal : TutorialGoal
    {
        private readonly IDelayedStartLauncher _delayedStartLauncher;

        private readonly IUserInputService _userInputService;

        /// <summary>
        /// Set when completion is scheduled, so further presses during the delay do not schedule it
        /// again.
        /// </summary>
        private bool _completed;

        private int _jumpCount;

        public JumpTutorialGoal(IUserInputService userInputService, IDelayedStartLauncher delayedStartLauncher)
        {
            _userInputService = userInputService;
            _delayedStartLauncher = delayedStartLauncher;
            _jumpCount = 0;
            _completed = false;
        }

        public override string Description
        {
            get { return LangResources.Tutorial.Jump; }
        }

        public override void Activate()
        {
            _userInputService.FlyUp += UserInputServiceOnFlyUp;
        }

        private void UserInputServiceOnFlyUp(bool b)
        {
            // Only true values count and false ones are ignored. The count keeps rising past 2,
            // but the _completed check stops any repeat scheduling.
            if (b)
            {
                if (++_jumpCount >= 2 && !_completed)
                {
                    _completed = true;
                    _delayedStartLauncher.PerformAction(() => { CompleteGoal(); }, 750);
                }
            }
        }

        public override TutorialGoalType Type
        {
            get { return TutorialGoalType.Jump; }
        }

        protected override void CompleteGoal(bool autoComplete = false)
        {
            base.CompleteGoal(autoComplete);

            _userInputService.FlyUp -= UserInputServiceOnFlyUp;
            _jumpCount = 0;
            _completed = false;
        }
    }
}
