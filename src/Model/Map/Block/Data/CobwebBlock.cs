/*
 * Describes a cross-shaped block with no collision. Its collision size is zero and it adds no
 * collision boxes, returning false, so entities pass through it.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
  public class CobwebBlock : CrossBlock
  {
    public CobwebBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
    }

    public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
    {
      return Vector3.zero;
    }

    public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB, List<AABB> collisionList)
    {
      return false;
    }
  }
}
