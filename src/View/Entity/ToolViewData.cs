using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Where the tool in the player's hand ends and the light it is lit by, for things drawn from
    /// it, such as a fishing line.
    /// </summary>
    public struct ToolViewData
    {
        public ToolViewData(Vector3 toolEndPoint, Color lightColor)
        {
            ToolEndPoint = toolEndPoint;
            LightColor = lightColor;
        }

        public Vector3 ToolEndPoint { get; private set; }

        public Color LightColor { get; private set; }
    }
}
