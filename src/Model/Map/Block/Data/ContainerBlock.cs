/*
 * Describes a block that adds nothing to Block beyond its id and material.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
  public class ContainerBlock : Block
  {
    public ContainerBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
    }
  }
}
