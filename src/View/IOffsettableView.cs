/*
 * Adds SetOffset, which takes an int amount and an OffsetDirection, to interactable views.
 */
using Planet.Ads;
using Uniject;
using Uniject.Interface;

namespace Planet.View
{
    public interface IOffsettableView : IInteractableView, IView, ITestableComponent, IReleasable
    {
        void SetOffset(int offset, OffsetDirection offsetDirection);
    }
}
