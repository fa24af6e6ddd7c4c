/*
 * Controls a sky camera through activation, a skybox toggle, field of view, background color and a
 * transform to follow.
 */
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Tools
{
    public interface ISkyCameraController : IReleasable
    {
        void SetActive(bool state);

        void SetActiveSkybox(bool state);
        Vector3 Position { get; }
        Color32 BackgroundColor { get; set; }
        void SetFollowCamera(ITransform transform);
        void SetFieldOfView(int value);
    }
}
