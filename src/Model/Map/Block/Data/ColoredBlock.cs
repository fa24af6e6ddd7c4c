/*
 * Base for blocks with sixteen colour variants chosen by metadata. Subclasses fill BlockKeys,
 * UpdateLocalization turns each key into a display name, and the metadata indexes both those names
 * and BlockColors for break particles.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using UnityEngine;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
  public class ColoredBlock : Block
  {
    protected string[] BlockKeys = new string[16];
    private readonly string[] _blockNames = new string[16];

    protected ColoredBlock(byte id, BlockMaterial material)
      : base(id, material)
    {
    }

    public override bool IsValidMetadata(short metadata)
    {
      return metadata < BlockKeys.Length;
    }

    public override int SubBlocksCount
    {
      get { return BlockKeys.Length; }
    }

    public override string GetName(byte metaData = 0x0)
    {
      // Metadata past the end of the array falls back to variant 0, so 20 returns _blockNames[0].
      return _blockNames.Length > metaData ? _blockNames[metaData] : _blockNames[0];
    }

    public override void UpdateLocalization()
    {
      // The loop covers all sixteen names, so BlockKeys must hold a key at every index by the time
      // this runs.
      for (var i = 0; i < _blockNames.Length; i++)
      {
        _blockNames[i] = LangResources.Get(BlockKeys[i], "Blocks");
      }
    }

    public override Color GetCrashParticleColor(byte metaData)
    {
      return BlockColors.Colors.Length > metaData ? BlockColors.Colors[metaData] : Color.white;
    }
  }
}
