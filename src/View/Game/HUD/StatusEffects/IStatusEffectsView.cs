/*
 * HUD widget view exposing the transform that holds its status effect items.
 */
using Uniject.Impl;

namespace Planet.View.Game.HUD.StatusEffects
{
	public interface IStatusEffectsView : IWidgetView
	{
		UnityTransform ItemsTransform { get; }
	}
}
