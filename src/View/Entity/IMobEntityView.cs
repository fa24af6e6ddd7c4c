/*
 * Adds a mob model to the map entity view: its skinned renderer and a settable scale, attack, die
 * and resurrect animations, an integer die-animation duration and a sized highlight toggle.
 */
using Planet.Model.Entity;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IMobEntityView : IMapEntityView
    {
        IMobEntity Mob { get; }
        SkinnedMeshRenderer ModelRenderer { get; }

        Vector3 ModelScale { get; set; }

        void AttackAnimation();

        void Die();

        int GetDurationDieAnimation();

        void Resurrect();

        void SetHighlight(bool state, float size);
    }
}
