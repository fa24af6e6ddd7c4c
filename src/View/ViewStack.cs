/*
 * Stacks the interactable view controllers in a list, so that besides push and pop they can be
 * removed from any position or checked for membership. Peek and Pop return null on an empty stack
 * instead of throwing. Clear closes every controller and then empties the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Planet.Controller;

namespace Planet.View
{
	public class ViewStack : IViewStack
	{
		protected readonly ListStack<IInteractableViewController> Stack = new ListStack<IInteractableViewController>();

		public bool Any()
		{
			return Stack.Count > 0;
		}

		public void Clear()
		{
			if (Stack.Count == 0)
			{
				return;
			}

			// The loop closes controllers from a snapshot, so changes made to the stack while a
			// controller closes do not disturb it.
			var stack = new IInteractableViewController[Stack.Count];
			Stack.CopyTo(stack);
			// The copy is in push order, so the bottom controller closes first and the top one
			// last.
			foreach (var controller in stack)
			{
				controller.Close(true);
			}

			Stack.Clear();
		}

		public bool Contains(IInteractableViewController modalViewController)
		{
			return Stack.Contains(modalViewController);
		}

		public int Count
		{
			get { return Stack.Count; }
		}

		public IInteractableViewController Peek()
		{
			return Stack.Count == 0 ? null : Stack.Peek();
		}

		public IInteractableViewController Pop()
		{
			return Stack.Count == 0 ? null : Stack.Pop();
		}

		public virtual void Push(IInteractableViewController viewController)
		{
			Stack.Push(viewController);
		}

		public void Remove(IInteractableViewController interactableViewController)
		{
			Stack.Remove(interactableViewController);
		}

		/// <summary>
		/// This list-backed stack keeps its top at the last element, and enumeration runs from
		/// bottom to top.
		/// </summary>
		protected class ListStack<T> : IEnumerable<T>
		{
			private readonly List<T> _items = new List<T>();

			public int Count
			{
				get { return _items.Count; }
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public IEnumerator<T> GetEnumerator()
			{
				return _items.GetEnumerator();
			}

			public void Clear()
			{
				_items.Clear();
			}

			public bool Contains(T item)
			{
				return _items.Contains(item);
			}

			public void CopyTo(T[] array, int index)
			{
				_items.CopyTo(array, index);
			}

			public void CopyTo(T[] array)
			{
				_items.CopyTo(array);
			}

			public T Peek()
			{
				// On an empty list this throws ArgumentOutOfRangeException, which is why ViewStack
				// checks Count first.
				return _items[_items.Count - 1];
			}

			public T Pop()
			{
				if (_items.Count > 0)
				{
					var item = _items[_items.Count - 1];
					_items.RemoveAt(_items.Count - 1);
					return item;
				}
				return default(T);
			}

			public void Push(T item)
			{
				_items.Add(item);
			}

			public void Remove(T item)
			{
				// List.Remove drops only the first match, so for a controller pushed twice the
				// lower copy goes.
				_items.Remove(item);
			}
		}
	}
}
