/*
 * A button set with text, optional animation seconds (default 0) and an optional anchor, raising
 * Clicked.
 */
using System;
using Planet.Tools.NGUIExtensions;

namespace Planet.Controller.Shared.RandomButton
{
    public interface IRandomButtonController : IViewController
    {
        void SetParameters(string text, int animationSeconds = 0, AnchorAdvanced anchorAdvanced = null);
        event Action Clicked;
    }
}
