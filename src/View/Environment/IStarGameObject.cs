/*
 * Star handle exposing its mesh filter, an ITransform, a settable local scale and Destroy.
 */
using Uniject;
using UnityEngine;

namespace Planet.View.Environment
{
    public interface IStarGameObject
    {
        MeshFilter MeshFilter { get; }

        void Destroy();

        ITransform Transform { get; }

        Vector3 LocalScale { get; set; }
    }
}
