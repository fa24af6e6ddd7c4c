/*
 * Base for tutorial steps. Subclasses attach listeners in Activate and report completion by
 * calling CompleteGoal, which raises Completed with the autoComplete flag. Overrides call base
 * first, then detach. Unsubscribe and Destroy also go through CompleteGoal, so they raise
 * Completed too.
 */
using System;
using Planet.Enums;

namespace Planet.Model.Tutorial
{
    public abstract class TutorialGoal
    {
        public abstract string Description { get; }

        public abstract void Activate();

        public abstract TutorialGoalType Type { get; }

        public event Action<bool> Completed;

        protected virtual void CompleteGoal(bool autoComplete = false)
        {
            if (Completed != null)
            {
                Completed(autoComplete);
            }
        }

        public void Unsubscribe()
        {
            CompleteGoal();
        }

        public virtual void Destroy()
        {
            Unsubscribe();
        }
    }
}
