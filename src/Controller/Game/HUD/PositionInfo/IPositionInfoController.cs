/*
 * Declares a position display widget. Update takes the facing direction and the chunk, and a
 * second call takes local and world block positions. Further calls set the offset, HUD color and a
 * privilege label.
 */
using Planet.Enums;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Controller.Game.HUD.PositionInfo
{
    public interface IPositionInfoController : IWidgetController
    {
        void Update(CardinalDirections direction, Vector2i chunkPosition);

        void UpdateLocalAndWorldPosition(Vector3i localPosition, Vector3i worldPosition);

        void SetOffset(int offset);

        void UpdateHudColors(Color hudColor);

        void EnablePrivilegeLabel(bool isPrivilege);
    }
}
