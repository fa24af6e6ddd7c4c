/*
 * Holds a fixed, ordered list of ten tutorial goals and tracks which one is current. Reset
 * detaches and unsubscribes every goal, reattaches each goal's Completed so it forwards as
 * CompleteGoal, and jumps to a chosen goal. NextGoal walks forward through the list and raises
 * TutorialsCompleted once the last goal has been reached. Release destroys the goals and empties
 * the list, after which CurrentGoal has nothing to return.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Tutorial;
using Planet.Service.Network;
using Planet.Service.UserInput;
using Uniject.Interface;

namespace Planet.Service.Tutorial
{
	public class TutorialService : ITutorialService, IReleasable
	{
		public TutorialService(
			IUserInputService userInputService,
			IProcessEventService processEventService,
			IProcessActionService processActionService,
			IPlayerController playerController,
			IMap map,
			IBlockSet blockSet, 
			IDelayedStartLauncher delayedStartLauncher,
			IThreadController threadController)
		{
			// The constructor attaches no Completed handlers, so CompleteGoal is forwarded only
			// after Reset has run.
			_tutorialGoals.Add(new MovementTutorialGoal(playerController));
			_tutorialGoals.Add(new LookTutorialGoal(userInputService));
			_tutorialGoals.Add(new JumpTutorialGoal(userInputService, delayedStartLauncher));
			_tutorialGoals.Add(new PickupTutorialGoal(processEventService, playerController, 17, 4));
			_tutorialGoals.Add(new CraftTutorialGoal(processEventService, LangResources.Tutorial.Craft1, playerController, threadController, 5, 16));
			_tutorialGoals.Add(new CraftTutorialGoal(processEventService, LangResources.Tutorial.Craft2, playerController, threadController, 280, 8));
			_tutorialGoals.Add(new CraftTutorialGoal(processEventService, LangResources.Tutorial.Craft3, playerController, threadController, 58, 1));
			_tutorialGoals.Add(new PutBlockTutorialGoal(processActionService, blockSet, 58));
			_tutorialGoals.Add(new CraftTutorialGoal(processEventService, LangResources.Tutorial.Craft4, playerController, threadController, 270, 1));
			_tutorialGoals.Add(new FinishTutorialGoal(playerController, map));
		}
		
		public void Reset(int taskToRestart)
		{
			// Detaching before reattaching leaves each goal with one OnCompleted handler from this
			// service, however often Reset runs.
			for (int i = 0; i < _tutorialGoals.Count; i++)
			{
				_tutorialGoals[i].Completed -= OnCompleted;
				_tutorialGoals[i].Unsubscribe();
			}

			for (int i = 0; i < _tutorialGoals.Count; i++)
			{
				_tutorialGoals[i].Completed += OnCompleted;
			}
			CurrentTutorialGoalIndex = taskToRestart;
			// TutorialReset carries true only when restarting from the first goal.
			OnTutorialReset(taskToRestart == 0);
		}

		private void OnTutorialReset(bool resetToFirstGoal)
		{
			if (TutorialReset != null) TutorialReset(resetToFirstGoal);
		}

		private void OnCompleted(bool autoComplete)
		{
			if (CompleteGoal != null) CompleteGoal(autoComplete);
		}

		public event Action<bool> TutorialReset;
		public event Action<bool> CompleteGoal;

		public void Start()
		{
			CurrentTutorialGoalIndex = 0;
		}

		public TutorialGoal CurrentGoal
		{
			get { return _tutorialGoals[CurrentTutorialGoalIndex]; }
		}

		public TutorialGoal NextGoal
		{
			// This getter has side effects. On the last goal it raises TutorialsCompleted and
			// returns null without moving; otherwise it advances the index and returns the new
			// goal. With ten goals, index 8 moves to 9 and returns the finish goal, and the next
			// read raises the event.
			get
			{
				if (IsTutorialComplete)
				{
					OnTutorialsCompleted();
					return null;
				}

				var next = ++CurrentTutorialGoalIndex < _tutorialGoals.Count ? _tutorialGoals[CurrentTutorialGoalIndex] : null;
				return next;
			}
		}

		private void OnTutorialsCompleted()
		{
			if (TutorialsCompleted != null) TutorialsCompleted();
		}

		public event Action TutorialsCompleted;

		public bool IsTutorialComplete
		{
			// True once the index is on the last goal, not past it.
			get { return CurrentTutorialGoalIndex == _tutorialGoals.Count - 1; }
		}

		public int CurrentTutorialGoalIndex { get; private set; }

		public int GoalsCount
		{
			get { return _tutorialGoals.Count; }
		}
		
		/// <summary>
		/// Returns null, and leaves the index at 0 over an empty list.
		/// </summary>
		public IList<IReleasable> Release()
		{
			for (int i = 0; i < _tutorialGoals.Count; i++)
			{
				_tutorialGoals[i].Completed -= OnCompleted;
				_tutorialGoals[i].Destroy();
			}
			_tutorialGoals.Clear();
			CurrentTutorialGoalIndex = 0;
			return null;
		}

		private readonly List<TutorialGoal> _tutorialGoals = new List<TutorialGoal>();
	}
}
