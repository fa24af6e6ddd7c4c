/*
 * Internal button view configured with text and an animation time in seconds that defaults to 0,
 * anchored through AnchorAdvanced.
 */
using System;
using Planet.Tools.NGUIExtensions;
using Uniject;

namespace Planet.View.Shared.RandomButton
{
    interface IRandomButtonView : IView
    {
        void SetParameters(string text, int animationSeconds = 0);
        void SetAnchor(AnchorAdvanced anchorAdvanced);

        event Action Clicked;
    }
}
