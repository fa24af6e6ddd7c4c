using System;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Sits beside an Animator and turns the animation events of its clips, which call methods by
    /// name, into events the views subscribe to.
    /// </summary>
    public class AnimationEventHandler : MonoBehaviour
    {
        /// <summary>
        /// The death animation has finished.
        /// </summary>
        public event Action Died;

        /// <summary>
        /// The swing reaches the block or entity it aims at.
        /// </summary>
        public event Action HitTargetBlock;

        public event Action Hit;

        public event Action Eat;

        /// <summary>
        /// The bow is drawn (step one) and fully drawn (step two).
        /// </summary>
        public event Action BowStepOne;

        public event Action BowStepTwo;

        public event Action DrinkingEnd;

        private void OnDied()
        {
            Raise(Died);
        }

        private void OnHitTargetBlock()
        {
            Raise(HitTargetBlock);
        }

        private void OnHit()
        {
            Raise(Hit);
        }

        private void OnEat()
        {
            Raise(Eat);
        }

        private void OnBowStepOne()
        {
            Raise(BowStepOne);
        }

        private void OnBowStepTwo()
        {
            Raise(BowStepTwo);
        }

        private void OnDrinkingEnd()
        {
            Raise(DrinkingEnd);
        }

        private static void Raise(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
