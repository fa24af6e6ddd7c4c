/*
 * Stack of interactable view controllers with Push, Peek, Pop, Count, Any and Clear. Remove and
 * Contains take a specific controller rather than the top one.
 */
using Planet.Controller;
using UnityEngine;

namespace Planet.View
{
    public interface IViewStack
    {
        bool Any();

        void Clear();

        bool Contains(IInteractableViewController modalViewController);

        int Count { get; }

        IInteractableViewController Peek();

        IInteractableViewController Pop();

        void Push(IInteractableViewController viewController);

        void Remove(IInteractableViewController interactableViewController);
    }
}
