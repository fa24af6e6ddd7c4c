/*
 * Declares the HUD position widget contract: a privilege label toggle, a pixel offset, a HUD
 * colour, and updates from a direction, a chunk, and local and world coordinates.
 */
using Planet.Enums;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.View.Game.HUD.Position
{
	public interface IPositionInfoView : IWidgetView
	{
		void EnablePrivilegeLabel(bool isPrivilege);
		void SetOffset(int pixels);
		void Update(CardinalDirections direction, Vector2i chunkPosition);
		void UpdateHudColors(Color hudColor);
		void UpdateLocalAndWorldPosition(Vector3i localPosition, Vector3i worldPosition);
	}
}
