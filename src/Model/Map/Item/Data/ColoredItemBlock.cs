/*
 * Item block whose colour comes from its metadata, with its shape and transparency fixed for each
 * instance by constructor flags.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    internal class ColoredItemBlock : ItemBlock
    {
        private readonly bool _isCube;

        private readonly bool _isTransparency;

        public ColoredItemBlock(short id, IBlockSet blockSet, bool isTransparency, bool isCube)
            : base(id, blockSet)
        {
            _isCube = isCube;
            _isTransparency = isTransparency;
        }

        public override BlockType BlockType
        {
            get { return _isCube ? BlockType.Cube : BlockType.Custom; }
        }

        public override Color GetColor(short metadata)
        {
            // Metadata is the direct index into BlockColors.Colors, so metadata 3 gives the fourth
            // colour.
            return BlockColors.Colors[metadata];
        }

        public override bool IsTransparency
        {
            get { return _isTransparency; }
        }
    }
}
