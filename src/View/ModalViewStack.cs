/*
 * Keeps modal view controllers in a stack where pushing a controller that is already present moves
 * it to the top instead of adding a second copy.
 */
using System.Linq;
using Planet.Controller;
using UnityEngine;

namespace Planet.View
{
    internal class ModalViewStack : ViewStack, IModalViewStack
    {
        public override void Push(IInteractableViewController viewController)
        {
            if (Stack.Contains(viewController))
            {
                // Reversing the stack's top-to-bottom order gives bottom-to-top, so re-pushing the
                // list restores the original order minus the removed controller. For example, A,
                // B, C (top C) with A pushed becomes B, C, then A.
                var list = Stack.Reverse().ToList();
                list.Remove(viewController);

                Stack.Clear();
                foreach (var vc in list)
                {
                    Stack.Push(vc);
                }
            }

            base.Push(viewController);
        }
    }
}
