/*
 * A view that shows with a fade state and sets its background color; the fade sprite alpha
 * defaults to 0.4.
 */
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View
{
    public interface IBackgroundView : IView, ITestableComponent, IReleasable
    {
        void SetFadeSpriteState(bool state, float alpha = 0.4f);

        void Show(bool fadeState);
        void SetBackgroundColor(Color color);
    }
}
