/*
 * Releasable sun handle with the same members as the moon one, plus SetColor taking a Color32 with
 * byte channels from 0 to 255.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Environment
{
    public interface ISunGameObject : IReleasable
    {
        Vector3 LocalScale { get; set; }
        MeshRenderer MeshRenderer { get; }
        Vector3 LocalPosition { get; set; }
        void SetActive(bool value);
        void SetColor(Color32 color);
        void LookAt(Vector3 vector);
    }
}
