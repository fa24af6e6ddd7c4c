/*
 * Describes a transparent cross-pane block in sixteen colour variants, chosen by metadata in the
 * same way as ColoredBlock. Names come from subclass-filled BlockKeys, particle colours come from
 * BlockColors, and pane textures ignore neighbours.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
  public class ColoredCrossPaneBlock : CrossPaneBlock
  {
    protected string[] BlockKeys = new string[16];
    private readonly string[] _blockNames = new string[16];

    protected ColoredCrossPaneBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
      IsTransparent = true;
    }

    public override bool IsValidMetadata(short metadata)
    {
      return metadata < BlockKeys.Length;
    }

    public override int SubBlocksCount
    {
      get { return BlockKeys.Length; }
    }

    public override string GetName(byte metaData = 0x00)
    {
      // Out-of-range metadata falls back to the first variant's name.
      return _blockNames.Length > metaData ? _blockNames[metaData] : _blockNames[0];
    }

    public override void UpdateLocalization()
    {
      for (var i = 0; i < _blockNames.Length; i++)
      {
        _blockNames[i] = LangResources.Get(BlockKeys[i], "Blocks");
      }
    }

    public override Color GetCrashParticleColor(byte metaData)
    {
      // Metadata beyond the colour table gives white particles.
      return BlockColors.Colors.Length > metaData ? BlockColors.Colors[metaData] : Color.white;
    }

    public override Rect GetTexture(CubeFace face, CrossPaneNeighbor neighbor)
    {
      // The neighbour layout is ignored here, and every pane face uses the default face texture.
      return GetFace(face);
    }
  }
}
