/*
 * Fog and skybox rendering settings. Of the fog values, only FogStartSquareDistance is read-only.
 */
using UnityEngine;

namespace Planet.Model.Environment
{
    public interface IRender
    {
        bool Fog { get; set; }
        float FogEndDistance { get; set; }
        float FogStartDistance { get; set; }
        float FogStartSquareDistance { get; }

        Color32 FogColor { get; set; }

        Material SkyboxMaterial { get; set; }
    }
}
