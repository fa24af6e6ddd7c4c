/*
 * Handle to a cloud object that offers its mesh filter and renderer, a settable local position,
 * relative movement through Translate, and Destroy.
 */
using UnityEngine;

namespace Planet.View.Environment
{
    public interface ICloudGameObject
    {
        MeshFilter MeshFilter { get; }
        MeshRenderer Renderer { get; }

        Vector3 LocalPosition { get; set; }
        void Destroy();
        void Translate(float x, float y, float z);
    }
}
