/*
 * Chat filter window exposing its items transform and the window button result.
 */
using Planet.Enums.View;
using Uniject;

namespace Planet.View.Game.Windows.FilterChatWindow
{
	internal interface IFilterChatWindowView : IOffsettableView, IInteractableView
	{
		ITransform ItemsTransform { get; }

		WindowButtonType Result { get; }
	}
}
