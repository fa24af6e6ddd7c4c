/*
 * Float attribute set from a base value by Init, changed by arithmetic calls or a typed Action,
 * and read through Result with a change event.
 */
using System;

namespace Planet.Model.Singleplayer.Entity
{
    public interface IValue
    {
        event Action ChangeValue;
        float Result { get; }

        void Action(float val, MathActionType type);
        void Divide(float val);
        void Init(float baseValue);
        void Minus(float val);
        void Multiple(float val);
        void Plus(float val);
    }

    public enum MathActionType
    {
        Plus,
        Minus,
        Multiply,
        Divide,
        /// <summary>
        /// None shares the value 0 with Plus, so a default MathActionType equals Plus and the two
        /// cannot be told apart.
        /// </summary>
        None = Plus,
    }
}
