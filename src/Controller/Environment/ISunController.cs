/*
 * Declares sun control, exposing sunrise state, a Ratio value, glow color and local position
 * alongside activation, visibility and Update.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Environment
{
    public interface ISunController : IReleasable
    {
        bool IsSunRise { get; }

        float Ratio { get; }

        void SetActive(bool state);

        bool IsVisible { get; set; }
        Color32 GlowColor { get; }
        Vector3 LocalPosition { get; }

        void Update();
    }
}
