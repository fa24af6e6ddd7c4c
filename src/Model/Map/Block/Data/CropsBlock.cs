/*
 * Describes a growing crop whose metadata 0 to 7 is mapped by GetStateIndex to a growth stage.
 * That stage selects both the height of the box and the texture. Subclasses can override Size and
 * Textures with their own tables. The block can only be placed on top of a block with id 60 and is
 * built with a grid builder.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
  public class CropsBlock : FlowerBlock
  {
    /// <summary>
    /// These are the heights for the eight growth stages, all on a 0.9 by 0.9 footprint.
    /// </summary>
    private readonly Vector3[] _size = new Vector3[]
    {
      new Vector3(0.9f, 0.15f, 0.9f),
      new Vector3(0.9f, 0.2f , 0.9f),
      new Vector3(0.9f, 0.4f , 0.9f),
      new Vector3(0.9f, 0.5f , 0.9f),
      new Vector3(0.9f, 0.7f , 0.9f),
      new Vector3(0.9f, 0.88f, 0.9f),
      new Vector3(0.9f, 0.9f , 0.9f),
      new Vector3(0.9f, 0.98f, 0.9f)
    };

    /// <summary>
    /// An inset of 0.05 on x and z centres the 0.9 footprint, since 0.05 + 0.9 + 0.05 = 1.
    /// </summary>
    private readonly Vector3 _centerOffset = new Vector3(0.05f, 0, 0.05f);

    private readonly Rect[] _textures = new Rect[8];

    public CropsBlock(byte id)
      : base(id)
    {
      IsTransparent = true;
    }

    protected virtual Vector3[] Size
    {
      get { return _size; }
    }
    protected virtual Rect[] Textures
    {
      get { return _textures; }
    }

    public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
    {
      BlockBuilder = blockBuilderFactory.CreateGridBuilder();
    }

    public virtual int GetStateIndex(byte metaData)
    {
      // With eight textures the metadata maps directly to a stage, clamped to 0 to 7. Otherwise
      // the stages fold into four: 0 and 1 become 0, 2 and 3 become 1, 4, 5 and 6 become 2, and 7
      // or more becomes 3. For example, 6 is treated as 5 and then 5 >> 1 gives 2.
      if (Textures.Length == 8)
        return MathU.Clamp(metaData, 0, 7);

      if (metaData >= 7)
        return 3;

      if (metaData == 6)
        metaData = 5;

      return metaData >> 1;
    }

    public override bool IsValidMetadata(short metadata)
    {
      return metadata <= 7;
    }

    public override Vector3 GetSize(byte metaData)
    {
      return Size[GetStateIndex(metaData)];
    }

    public override Vector3 GetOffset(byte metaData)
    {
      return _centerOffset;
    }

    public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0x0)
    {
      return Textures[GetStateIndex(metaData)];
    }

    public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
    {
      var block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
      // Placement also needs a click on the top face, and the clicked block must exist and have id
      // 60.
      return base.CanBePlaced(map, side, hitPosition)
          && side == CardinalDirections.Top && block != null && block.Id == 60;
    }

    public override void RegisterTexture(IAtlasResources atlasResources)
    {
      // Only this class's own array is filled, with crops_0 through crops_7. Subclasses that
      // override Textures must register their own.
      for (var i = 0; i < _textures.Length; i++)
      {
        _textures[i] = atlasResources.GetBlockTextureRect("crops_" + i);
      }
    }

    public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
    {
      var visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, initResult);
      // The vertex count from the base is replaced with a fixed 16.
      vertexCount = 16;
      return visibleFace;
    }
  }
}
