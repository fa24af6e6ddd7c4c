/*
 * Releasable block-hit effect view. It places hit effects from a position, a look-at point, a
 * texture offset and a colour; it also has a dig-stop call and a material swap.
 */
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.SFX
{
    public interface IBlockHitSfxView : IReleasable
    {
        void DigStop();
        void ItemOnHitTargetBlock(Vector3 position, Vector3 lookAt, Vector2 textureOffset, Color color);
        void UpdateMaterial(Material material);
    }
}
