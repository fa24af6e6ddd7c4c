/*
 * Orders spinner priority as None at 0, Low at 1 and Hight at 2.
 */
namespace Planet.Scripts.Enums.View
{
    using UnityEngine;

    public enum SpinnerPriority
    {
        None = 0,
        Low,
        Hight
    }
}
