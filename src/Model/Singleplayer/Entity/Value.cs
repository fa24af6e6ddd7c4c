/*
 * Holds a float made from a base value and lists of adjustments, and computes the result on
 * demand. All Plus amounts are added and all Minus amounts subtracted first, then the total is
 * multiplied by the product of the Multiply factors and divided by the product of the Divide
 * factors. Adding an adjustment first tries to cancel an equal one of the opposite kind, so
 * Multiple(k) followed by Divide(k) leaves no entries behind, and each call to Plus, Minus,
 * Multiple or Divide raises ChangeValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Planet.Model.Singleplayer.Entity
{
    public class Value : IValue
    {
        protected float BaseValue;

        protected Dictionary<MathActionType, List<float>> MathActions = new Dictionary<MathActionType, List<float>>();
        
        /// <summary>
        /// Fixed evaluation order for Result: additive steps come before multiplicative ones, so
        /// Plus 2 and Multiply 2 on base 10 give 24, not 22.
        /// </summary>
        protected static List<MathActionType> Sequence = new List<MathActionType>
        {
            MathActionType.Plus,
            MathActionType.Minus,
            MathActionType.Multiply,
            MathActionType.Divide
        };

        public Value(float baseValue = 0f)
        {
            Init(baseValue);
        }

        public event Action ChangeValue;

        public float Result
        {
            get
            {
                // Example: base 10, Plus [2], Minus [], Multiply [1.5], Divide [3] gives (10 + 2)
                // * 1.5 / 3 = 6; empty lists add 0 or multiply by 1.
                float res = BaseValue;
                foreach (var type in Sequence)
                {
                    switch (type)
                    {
                        case MathActionType.Plus:
                            res += MathActions[type].Sum();
                            break;
                        case MathActionType.Minus:
                            res -= MathActions[type].Sum();
                            break;
                        case MathActionType.Multiply:
                            float rmul = MathActions[type].Aggregate(1f, (current, f) => current*f);
                            // A product within 1e-6 of zero counts as 1, so a factor of 0 leaves
                            // the value unchanged; the same guard below keeps the division from
                            // dividing by zero.
                            res *= System.Math.Abs(rmul) < 1e-6f ? 1f : rmul;
                            break;
                        case MathActionType.Divide:
                            float rdel = MathActions[type].Aggregate(1f, (current, f) => current*f);
                            res /= System.Math.Abs(rdel) < 1e-6f ? 1f : rdel;
                            break;
                    }
                }
                return res;
            }
        }
        
        public void Action(float val, MathActionType type)
        {
            // If an equal opposite entry was removed, the new value is not stored; ChangeValue
            // fires either way.
            if (!ReduceMathOperations(val, type))
            {
                MathActions[type].Add(val);
            }

            OnChangeValue();
        }

        public void Divide(float val)
        {
            Action(val, MathActionType.Divide);
        }

        /// <summary>
        /// Gives each type an empty list, which Result and Action index without checking; it
        /// discards earlier adjustments and raises no ChangeValue.
        /// </summary>
        public void Init(float baseValue)
        {
            BaseValue = baseValue;
            foreach (var mathAction in Sequence)
            {
                MathActions[mathAction] = new List<float>();
            }
        }

        public void Minus(float val)
        {
            Action(val, MathActionType.Minus);
        }

        public void Multiple(float val)
        {
            Action(val, MathActionType.Multiply);
        }

        public void Plus(float val)
        {
            Action(val, MathActionType.Plus);
        }

        protected virtual void OnChangeValue()
        {
            Action handler = ChangeValue;
            if (handler != null) handler();
        }

        /// <summary>
        /// Removes the first opposite-kind entry within 1e-6 of val and returns true only then; for
        /// example, after Minus(3), a call to Plus(3) removes that 3.
        /// </summary>
        protected bool ReduceMathOperations(float val, MathActionType type)
        {
            bool reduced = false;
            MathActionType revMathAction = MathActionType.Plus;
            switch (type)
            {
                case MathActionType.Plus:
                    revMathAction = MathActionType.Minus;
                    break;
                case MathActionType.Minus:
                    revMathAction = MathActionType.Plus;
                    break;
                case MathActionType.Multiply:
                    revMathAction = MathActionType.Divide;
                    break;
                case MathActionType.Divide:
                    revMathAction = MathActionType.Multiply;
                    break;
            }
            if (MathActions.ContainsKey(revMathAction))
            {
                for (int i = 0; i < MathActions[revMathAction].Count; i++)
                {
                    if (System.Math.Abs(MathActions[revMathAction][i] - val) < 1E-6f)
                    {
                        MathActions[revMathAction].RemoveAt(i);
                        reduced = true;
                        break;
                    }
                }
            }
            return reduced;
        }
    }
}
