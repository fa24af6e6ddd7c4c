/*
 * Describes a stone directional block. Its front shows the dispenser texture, the top uses the
 * furnace top, and every other face uses the furnace side.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
  public class ContainerBlockDispenser : DirectionalBlock
  {
    private Rect _textureFront;
    private Rect _textureTop;
    private Rect _textureSide;

    public ContainerBlockDispenser(byte id)
      : base(id, BlockMaterial.Stone)
    {
    }

    public override void RegisterTexture(IAtlasResources atlasResources)
    {
      _textureSide = atlasResources.GetBlockTextureRect("furnace_side");
      _textureTop = atlasResources.GetBlockTextureRect("furnace_top");
      _textureFront = atlasResources.GetBlockTextureRect("dispenser_front");
    }

    public override UnityEngine.Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0x0)
    {
      // The requested face is first turned by the block's facing, so the dispenser front follows
      // its direction rather than a fixed world side.
      face = TransformFace(face, dir);
      return face == CubeFace.Front ? _textureFront : (face == CubeFace.Top ? _textureTop : _textureSide);
    }
  }
}
