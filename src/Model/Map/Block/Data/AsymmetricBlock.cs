/*
 * A non-solid directional block that uses the asymmetric builder, takes its vertices from its
 * default size, and turns a cardinal direction into a rotation about the Y axis.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class AsymmetricBlock : DirectionalBlock
    {
        protected const float BuildOffset = 0.001f;

        public AsymmetricBlock(byte id, BlockMaterial material) : base(id, material)
        {
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateAsymmetricBuilder();
            Vertices = Builder.BlockBuilder.Bounds2Vertices(DefaultSize);
        }

        public virtual Quaternion DirectionToRotation(CardinalDirections direction)
        {
            switch (direction)
            {
                case CardinalDirections.East:
                    return Quaternion.Euler(0f, 90f, 0f);
                case CardinalDirections.West:
                    return Quaternion.Euler(0f, -90f, 0f);
                case CardinalDirections.South:
                    return Quaternion.Euler(0f, 180f, 0f);
                default:
                    return Quaternion.Euler(0f, 0f, 0f);
            }
        }
    }
}
