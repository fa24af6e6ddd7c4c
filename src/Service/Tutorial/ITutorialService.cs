/*
 * Tracks progress through a sequence of tutorial goals: current and next goal, goal index, goal
 * count and a completion flag. It raises events when a goal completes, when all goals are
 * completed and when the tutorial is reset. Reset takes a task index.
 */
using System;
using Planet.Model.Tutorial;
using Uniject.Interface;

namespace Planet.Service.Tutorial
{
    public interface ITutorialService : IReleasable
    {
        TutorialGoal NextGoal { get; }

        event Action<bool> CompleteGoal;

        TutorialGoal CurrentGoal { get; }

        bool IsTutorialComplete { get; }

        int GoalsCount { get; }

        int CurrentTutorialGoalIndex { get; }

        void Start();

        event Action TutorialsCompleted;

        void Reset(int taskToRestart);

        event Action<bool> TutorialReset;
    }
}
