/*
 * Exposes the hand model's Animation and animation event handler, the held item's transform, the
 * model's mesh filter, object and renderer, the camera and the tool end point.
 */
using Planet.Tools;
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IPlayerHand : ITestableComponent, IReleasable
    {
        Animation Animation { get; }

        AnimationEventHandler AnimationEventHandler { get; }

        Transform ItemGameObjectTransform { get; }
        
        MeshFilter ModelFilter { get; }
        GameObject ModelGameObject { get; }
        MeshRenderer ModelRenderer { get; }

        Camera Camera { get; }

        Transform ToolEndPoint { get; }
    }
}
