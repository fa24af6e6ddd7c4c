/*
 * Fades in or out over a duration, with an optional callback.
 */
using System;
using Uniject;
using UnityEngine;

namespace Planet.View
{
    public interface IScreenFader
    {
        void Show(bool fadeIn, float duration, Action callback = null);
    }
}
