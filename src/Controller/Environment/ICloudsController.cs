/*
 * Declares cloud control: a settable color, activation, lighting input from a light color, sun
 * position and static-sky flag, and a rebuild for fancy graphics.
 */
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Environment
{
    public interface ICloudsController : IReleasable
    {
        Color Color { set; get; }
        void SetActive(bool state);
        void SetData(Color lightColor, Vector3 sunWorldPosition, bool isStaticSky);
        void BuildClouds(bool fancyGraphics);
    }
}
