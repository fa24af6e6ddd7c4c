/*
 * Releasable moon handle offering its mesh renderer, settable local scale and position, activation
 * and LookAt.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Environment
{
    public interface IMoonGameObject : IReleasable
    {
        MeshRenderer MeshRenderer { get; }

        Vector3 LocalScale { get; set; }

        Vector3 LocalPosition { get; set; }
        void SetActive(bool value);
        void LookAt(Vector3 vector);
    }
}
