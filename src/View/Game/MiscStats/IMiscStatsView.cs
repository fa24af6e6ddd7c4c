using Planet.View.Game.HUD;
using UnityEngine;
using Uniject;

namespace Planet.View.Game.MiscStats
{
	/// <summary>
	/// HUD strip of miscellaneous stat items, parented under ItemsTransform.
	/// </summary>
	internal interface IMiscStatsView : IWidgetView
	{
		ITransform ItemsTransform { get; }
	}
}
