/*
 * Pooled list item contract: it is initialized under a parent transform with text, a boxed value,
 * a font and a scroll view. It reports clicks, exposes its size and widget, reads its value back
 * through a type argument, and positions itself after or before another item.
 */
using System;
using Planet.Enums.View;
using Planet.Tools.Pool;
using Uniject;

namespace Planet.View.Game.Shared.ListItem
{
	public interface IListItem : IPoolable
	{
		event Action<IListItem> Clicked;

		int Height { get; }

		UIWidget Widget { get; }

		int Width { get; }

		T GetValue<T>();

		/// <summary>
		/// itemsWidth defaults to int.MinValue when the caller passes no width.
		/// </summary>
		void Initialize(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, int itemsWidth = int.MinValue);

		void SetAfter(IListItem lastItem);

		void SetBefore(IListItem lastItem);

		void SetValue(object value);

		void SetWidth(int itemsWidth);
	}
}
