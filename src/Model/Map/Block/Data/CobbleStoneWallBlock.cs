/*
 * Describes a stone wall block in a plain and a mossy variant, where bit 0 of the metadata picks
 * the variant. The wall's footprint starts as a 0.5 by 0.5 post and stretches toward each
 * horizontal neighbour that CheckNeighborBlock accepts. GetSize is the base for the collision
 * size, the cursor size and the cursor offset. CheckBuildColumn chooses between the post texture
 * and the wall texture. RegisterTexture and UpdateLocalization must run before GetFace,
 * GetPreviewFace or GetName, because they fill the per-variant arrays those methods read.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
  public class CobbleStoneWallBlock : Block
  {
    /// <summary>
    /// The post footprint is half a cell wide on x and z and a full cell tall, so HalfSize is
    /// (0.25, 0.5, 0.25).
    /// </summary>
    private static readonly Vector3 Size = new Vector3(0.5f, 1f, 0.5f);
    private static readonly Vector3 HalfSize = Size / 2;

    /// <summary>
    /// Each index here lines up with BlockTextures and with every per-variant array below, so
    /// adding a variant means extending both lists.
    /// </summary>
    public static string[] BlockTypes = new string[]
    {
      LangResources.Blocks.CobbleStoneWall,
      LangResources.Blocks.MossyCobbleStoneWall
    };

    private static readonly string[] BlockTextures = new string[]
    {
      "cobble",
      "moss_stone",
    };

    /// <summary>
    /// These arrays are indexed by variant (metadata &amp; 1) and stay empty until RegisterTexture
    /// and UpdateLocalization fill them.
    /// </summary>
    private readonly string[]     _blockNames = new string[BlockTypes.Length];
    private readonly Rect[] _textureColumnTop = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureColumnSide = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureWallTop = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureWallWideTop = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureWallNarrowSide = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureWallSide = new Rect[BlockTypes.Length];
    private readonly Rect[] _textureWallWideSide = new Rect[BlockTypes.Length];
    private readonly Rect[]      _textureItem = new Rect[BlockTypes.Length];

    public CobbleStoneWallBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
      // The block is not a full cube, does not count as solid, is drawn as transparent, and lets
      // all light through.
      IsCube = false;
      IsSolid = false;
      IsTransparent = IsTransparentTexture = true;
      LightOpacity = 0;
    }

    public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
    {
      BlockBuilder = blockBuilderFactory.CreateCobbleStoneWallBuilder();
      // Vertices are read from the builder, so the builder has to be created first.
      Vertices     = BlockBuilder.Vertices;
    }

    public override string GetName(byte metaData = 0)
    {
      // Metadata is clamped to the last variant, so for example 5 gives the mossy name.
      return _blockNames[MathU.Clamp(metaData, 0, _textureItem.Length - 1)];
    }

    public override bool IsValidMetadata(short metadata)
    {
      return metadata <= 1;
    }

    public override void UpdateLocalization()
    {
      for (var i = 0; i < BlockTypes.Length; i++)
      {
        _blockNames[i] = LangResources.Get(BlockTypes[i], "Blocks");
      }
    }

    public override int SubBlocksCount
    {
      get { return BlockTypes.Length; }
    }

    /// <summary>
    /// For each accepted neighbour, the footprint grows by 0.25 toward it. With Left and Right both
    /// present, x goes 0.5 + 0.25 + 0.25 = 1.0. With only Right present, x is 0.75.
    /// </summary>
    public override Vector3 GetSize(byte metaData, IMap map, Vector3i position)
    {
      var offset = Vector3.zero;
      for (var angle = 0; angle < 360; angle += 90)
      {
        var checkPos = Vector3i.Zero;
        switch (angle)
        {
          case 0:   checkPos = Vector3i.Right;   break;
          case 90:  checkPos = Vector3i.Back;    break;
          case 180: checkPos = Vector3i.Left;    break;
          case 270: checkPos = Vector3i.Forward; break;
        }

        var neighbor = position + checkPos;
        if (CheckNeighborBlock(map, neighbor))
        {
          switch (angle)
          {
            case 0:
            case 180:
              offset += new Vector3(0.5f - HalfSize.x, 0, 0);
              break;
            case 90:
            case 270:
              offset += new Vector3(0, 0, 0.5f - HalfSize.z);
              break;
          }
        }
      }
      return Size + offset;
    }
    
    public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0x0)
    {
      // Bit 0 picks the texture variant. When dir is None the wall textures are used, and bit 1
      // (value 2) switches the front, back, top and bottom between narrow and wide cut-outs.
      var metadata = metaData & 1;
      if (dir == CardinalDirections.None)
      {
        switch (face)
        {
          case CubeFace.Front:
            return (metaData & 2) == 2 ? _textureWallNarrowSide[metadata] : _textureWallWideSide[metadata];
          case CubeFace.Right:
            return _textureWallSide[metadata];
          case CubeFace.Back:
            return (metaData & 2) == 2 ? _textureWallNarrowSide[metadata] : _textureWallWideSide[metadata];
          case CubeFace.Left:
            return _textureWallSide[metadata];
          case CubeFace.Top:
            return (metaData & 2) == 2 ? _textureWallTop[metadata] : _textureWallWideTop[metadata];
          case CubeFace.Bottom:
            return (metaData & 2) == 2 ? _textureWallTop[metadata] : _textureWallWideTop[metadata];
          default:
            return _textureWallSide[metadata];
        }
      }

      switch (face)
      {
        case CubeFace.Front:
          return _textureColumnSide[metadata];
        case CubeFace.Right:
          return _textureColumnSide[metadata];
        case CubeFace.Back:
          return _textureColumnSide[metadata];
        case CubeFace.Left:
          return _textureColumnSide[metadata];
        case CubeFace.Top:
          return _textureColumnTop[metadata];
        case CubeFace.Bottom:
          return _textureColumnTop[metadata];
        default:
          return _textureColumnSide[metadata];
      }
    }

    public override void RegisterTexture(IAtlasResources atlasResources)
    {
      for (var i = 0; i < BlockTypes.Length; i++)
      {
        // Every rect is a scaled portion of the variant's base texture. The item icon instead uses
        // the texture named with a "_wall" suffix, for example "cobble_wall".
        _textureColumnTop[i]      = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 0.5f, 0.5f);
        _textureColumnSide[i]     = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 0.5f, 1);
        _textureWallTop[i]        = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 0.25f, 0.375f);
        _textureWallWideTop[i]    = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 1, 0.375f);
        _textureWallNarrowSide[i] = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 0.25f, 0.8125f);
        _textureWallSide[i]       = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 0.375f, 0.8125f);
        _textureWallWideSide[i]   = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockTextures[i]), 1, 0.8125f);
        _textureItem[i]           = atlasResources.GetBlockTextureRect(string.Format("{0}{1}", BlockTextures[i], "_wall"));
      }
    }

    public override Vector2 GetCrashParticleFace(byte metaData = 0)
    {
      var metadata = metaData & 1;
      // NextDouble()/10 lies in [0, 0.1). After subtracting the adjust factor it is clamped to [0,
      // MaxParticleFaceOffset], and the same shift is applied to both x and y.
      var xOffset = MathU.Clamp((float)Rnd.NextDouble() / 10 - ParticleFaceAdjustFactor, 0, MaxParticleFaceOffset);
      return new Vector2(
        _textureWallWideSide[metadata].x + xOffset,
        _textureWallWideSide[metadata].y + xOffset);
    }

    public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
    {
      return _textureItem[MathU.Clamp(metaData, 0, _textureItem.Length - 1)];
    }
    
    public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
    {
      // The collision box is half a cell taller than the drawn shape, so 1.5 units high.
      return GetSize(metaData, map, position) + new Vector3(0, 0.5f, 0);
    }

    public override Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position)
    {
      // The offset starts at 0.25 on x and z, which centres the 0.5 post. Whenever the Left
      // neighbour counts, the x part is removed. So with only Left present, x size is 0.75 at
      // offset 0, and with only Right present it is 0.75 at offset 0.25. Back does the same for z.
      Vector3 offset = new Vector3(0.5f - HalfSize.x, 0, 0.5f - HalfSize.z);
      if (CheckNeighborBlock(map, position + Vector3i.Right) && CheckNeighborBlock(map, position + Vector3i.Left)
       || CheckNeighborBlock(map, position + Vector3i.Left))
        offset -= new Vector3(0.5f - HalfSize.x, 0, 0);
      if (CheckNeighborBlock(map, position + Vector3i.Forward) && CheckNeighborBlock(map, position + Vector3i.Back)
       || CheckNeighborBlock(map, position + Vector3i.Back))
        offset -= new Vector3(0, 0, 0.5f - HalfSize.z);
      return offset;
    }

    public override Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
    {
      var offset = Vector3.zero;
      // Here size holds half of GetSize. Each accepted neighbour shifts the cursor toward itself
      // by 0.5 minus that half. With only Right present, half x is 0.375 and the shift is +0.125.
      // With Left and Right both present, the shifts are 0 and cancel out.
      var size = GetSize(metaData, map, position) / 2f;
      if (CheckNeighborBlock(map, position + Vector3i.Right))
        offset += new Vector3(0.5f - size.x, 0, 0);
      if (CheckNeighborBlock(map, position + Vector3i.Left))
        offset += new Vector3(size.x - 0.5f, 0, 0);
      if (CheckNeighborBlock(map, position + Vector3i.Forward))
        offset += new Vector3(0, 0, 0.5f - size.z);
      if (CheckNeighborBlock(map, position + Vector3i.Back))
        offset += new Vector3(0, 0, size.z - 0.5f);
      // When no post is built, the cursor drops by 0.09375. That is half of the 0.1875 height that
      // GetCursorSize removes, so the lower edge of the cursor stays in place.
      return CheckBuildColumn(map, position) ? offset : offset + new Vector3(0, -0.09375f, 0);
    }

    public override Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position)
    {
      var yoffset = CheckBuildColumn(map, position) ? Vector3.zero : new Vector3(0, -0.1875f, 0);
      return GetSize(metaData, map, position) + yoffset + DefaultCursorSize;
    }

    public bool CheckNeighborBlock(IMap map, Vector3i position)
    {
      var block = map.GetBlock(position.X, position.Y, position.Z);
      // A neighbour counts if it is solid and opaque, another wall, or a fence gate. Stairs never
      // count, even when they are solid and opaque.
      return block != null
          && (block.IsSolid && !block.IsTransparent
          || block.ItemCategory == ItemCategory.CobbleStoneWall || block.ItemCategory == ItemCategory.FenceGates)
          && !(block.ItemCategory == ItemCategory.Stairs);
    }

    public bool CheckBuildColumn(IMap map, Vector3i position)
    {
      byte result = 0;
      var i = 0;
      // The loop runs five times with index 1, 2, 4, 8 and 16, and sets one bit for each accepted
      // neighbour in Vector3i.Directions[0..4].
      for (var index = 1; index <= 16; index <<= 1)
      {
        var neighbour = position + Vector3i.Directions[i];
        if (CheckNeighborBlock(map, neighbour))
          result |= (byte) index;
        i++;
      }

      // The result is false only when exactly the first two directions are set (3) or exactly the
      // third and fourth (12). Any other pattern, including no neighbours or an added fifth bit,
      // keeps the post.
      return result != 3 && result != 12;
    }

    public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
    {
      // The lower four face bits are forced on before the base check. The vertex count from the
      // base is then replaced with a fixed 80.
      var visibleFace = (byte)(initResult | 15);
      visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, visibleFace);
      vertexCount = 80;

      var up = map.GetBlock(worldPos.X, worldPos.Y + 1, worldPos.Z);
      var down = map.GetBlock(worldPos.X, worldPos.Y - 1, worldPos.Z);

      // Bits 16 and 32 mark that the same kind of block is directly above or below, and they add 4
      // and 20 vertices. With both present the count is 104.
      if (up != null && up.ItemCategory == ItemCategory)
        visibleFace |= 16;
      if (down != null && down.ItemCategory == ItemCategory)
        visibleFace |= 32;

      if ((visibleFace & 16) == 16)
        vertexCount += 4;
      if ((visibleFace & 32) == 32)
        vertexCount += 20;

      return visibleFace;
    }
  }
}
