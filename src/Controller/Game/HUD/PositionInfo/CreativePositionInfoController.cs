/*
 * Two position-info controllers. The abstract PositionInfoController passes direction, chunk
 * position, local and world position, HUD colors, the privilege label and the offset to its view.
 * CreativePositionInfoController adds map support for the position frame and a PositionBarClick
 * event. Each bar click is first logged to analytics and then raised to subscribers.
 */
using System;
using System.Collections.Generic;
using Planet.View.Game.HUD.Position;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.PositionInfo
{
	internal class CreativePositionInfoController : PositionInfoController, ICreativePositionInfoController
	{
		private readonly ICreativePositionInfoView _view;
		
		public CreativePositionInfoController(ICreativePositionInfoView view) : base(view)
		{
			_view = view;
			view.PositionBarClicked += OnPositionBarClick;
		}

		public event Action PositionBarClick;

		/// <summary>
		/// Virtual so that a subclass can ignore map-support changes.
		/// </summary>
		public virtual void SetMapSupport(bool supported)
		{
			_view.PositionFrameInitialize(supported);
		}

		public override IList<IReleasable> Release()
		{
			// Clears subscribers before the base release so no click reaches them afterwards.
			PositionBarClick = null;
			return base.Release();
		}
		
		private void OnPositionBarClick()
		{
			// The analytics event is logged before subscribers run, with the screen name and a
			// click parameter.
			string screenName = "PositionInfoView";
			var parameters = new Dictionary<string, string> {{"click", "PositionBar"}};
			AnalyticsWrapper.LogEventWithParameters(screenName, parameters);
			// Copied to a local so a subscriber removed between the check and the call cannot
			// cause a null invocation.
			Action handler = PositionBarClick;
			if (handler != null) handler();
		}
	}

	public abstract class PositionInfoController : WidgetController, IPositionInfoController
	{
		private readonly IPositionInfoView _view;

		protected PositionInfoController(IPositionInfoView view) : base(view)
		{
			_view = view;
		}

		public void EnablePrivilegeLabel(bool isPrivilege)
		{
			_view.EnablePrivilegeLabel( isPrivilege );
		}
		
		public void SetOffset(int offset)
		{
			// Positive offsets grow by one before reaching the view; zero and negative values pass
			// unchanged. For example, 3 becomes 4, while 0 stays 0 and -2 stays -2.
			if (offset > 0) ++offset;
			_view.SetOffset( offset );
		}
		
		public void Update(Planet.Enums.CardinalDirections direction, Planet.Tools.Map.Vector2i chunkPosition)
		{
			_view.Update( direction, chunkPosition );
		}
		
		public void UpdateHudColors(UnityEngine.Color hudColor)
		{
			_view.UpdateHudColors( hudColor );
		}
		
		public void UpdateLocalAndWorldPosition(Planet.Tools.Map.Vector3i localPosition, Planet.Tools.Map.Vector3i worldPosition)
		{
			_view.UpdateLocalAndWorldPosition( localPosition, worldPosition );
		}
	}
}
