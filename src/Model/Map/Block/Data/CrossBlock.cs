/*
 * Base for non-cube, non-solid blocks built as crossed planes. It fixes the direction to North,
 * shrinks dropped items, and takes break particles from the preview texture. Placement is refused
 * when the target cell holds water or lava whose metadata is nonzero.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
  public abstract class CrossBlock : Block
  {
    /// <summary>
    /// This is the shift applied to the preview rect's origin when choosing the particle sample
    /// point.
    /// </summary>
    private const float _previewFaceOffset = 0.025f;

    protected CrossBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
      IsCube = false;
      IsSolid = false;
    }
    
    public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
    {
      BlockBuilder = blockBuilderFactory.CreateCrossBuilder();
    }

    public override CardinalDirections GetDirection(int direction)
    {
      // Every placement direction maps to North, so cross blocks never rotate.
      return CardinalDirections.North;
    }
    
    public override Vector3 DroppableItemScale
    {
      get { return new Vector3(0.4f, 0.4f, 0.4f); }
    }

    public override Vector2 GetCrashParticleFace(byte metaData = 0)
    {
      return new Vector2(GetPreviewFace(CubeFace.Left, metaData).x + _previewFaceOffset,
                         GetPreviewFace(CubeFace.Left, metaData).y + _previewFaceOffset);
    }

    public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
    {
      // The checked cell is the one next to the clicked block on the clicked side. Water or lava
      // blocks placement only when its metadata is nonzero.
      var worldPos = hitPosition + (Vector3i)side;
      var blockMaterial = map.GetBlockMaterial(worldPos.X, worldPos.Y, worldPos.Z);
      var hitBlockdata = map.GetBlockData(worldPos);
      return (blockMaterial != BlockMaterial.Water && blockMaterial != BlockMaterial.Lava || hitBlockdata.Metadata == 0x0)
          && base.CanBePlaced(map, side, hitPosition);
    }

    public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
    {
      var visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, initResult);
      // The vertex count from the base is replaced with a fixed 8.
      vertexCount = 8;
      return visibleFace;
    }
  }
}
