/*
 * Holds the next position and rotation as settable vectors, computes a potion liquid Color32 from
 * protocol status effects, and raises Grounded.
 */
using Uniject;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IEntityView : ITestableComponent, IReleasable
    {
        Vector3 NextPosition { get; set; }

        Vector3 NextRotation { get; set; }

        Color32 CalcPotionLiquidColor(System.Collections.Generic.IList<protocol.pStatusEffect> effects);

        event System.Action Grounded;
    }
}
