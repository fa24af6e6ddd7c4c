/*
 * A cauldron tile entity holding a metadata value and a packed RGB colour. Every change is sent
 * through IProcessEventService as a CAULDRON block entity update. The update carries item type 373
 * with the colour and metadata, the chunk coordinates and the packed block index. Both values are
 * saved to NBT as the integer tags RGB and Metadata.
 */
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Singleplayer.TileEntity
{
    public class SingleplayerCauldronTileEntity : SingleplayerTileEntity, ISingleplayerCauldronTileEntity
    {
        private readonly IProcessEventService _processEventService;

        public SingleplayerCauldronTileEntity(IProcessEventService processEventService)
        {
            _processEventService = processEventService;
        }

        public override string Id
        {
            get { return TileEntityType.Cauldron.ToString(); }
        }

        public int Metadata { get; private set; }
        public int RGB { get; private set; }

        public override protocol.pBlockEntityType Type
        {
            get { return protocol.pBlockEntityType.CAULDRON; }
        }

        public void ChangeData(int metadata, int rgb)
        {
            // ColorMix runs before Metadata is overwritten, so the mixing decision reads the
            // previous metadata.
            RGB = ColorMix(rgb);
            Metadata = metadata;
            ApplyChange();
        }

        public void ResetColor()
        {
            RGB = 0;
            Metadata = 0;
            ApplyChange();
        }

        public override void ApplyChange()
        {
            _processEventService.ProcessBlockEntityUpdatedEvent(new protocol.pBlockEntity
            {
                cauldron = new protocol.pCauldron
                {
                    potion = new protocol.pItem
                    {
                        rgb = RGB,
                        metadata = Metadata,
                        type = 373,
                    }
                },
                chunk_position = new protocol.pChunkPosition
                {
                    x = ChunkPosition.X,
                    z = ChunkPosition.Z
                },
                block_index = TDLBlockParser.PackPos(BlockPosition),
                type = protocol.pBlockEntityType.CAULDRON
            });
        }

        public override void ReadfromNbtFile(NbtCompound tileEntityCompound)
        {
            base.ReadfromNbtFile(tileEntityCompound);

            // Files without an RGB tag load with colour 0.
            if (tileEntityCompound.Tags.Exists(t => t.Query<NbtInt>("/RGB") != null))
            {
                RGB = tileEntityCompound.Get<NbtInt>("RGB").Value;
            }
            else
            {
                RGB = 0;
            }
            Metadata = tileEntityCompound.Get<NbtInt>("Metadata").Value;
        }

        public override void WriteToNbtFile(NbtCompound tileEntityCompound)
        {
            base.WriteToNbtFile(tileEntityCompound);
            tileEntityCompound.Tags.Add(new NbtInt("RGB", RGB));
            tileEntityCompound.Tags.Add(new NbtInt("Metadata", Metadata));
        }

        public int ColorMix(int rgb)
        {
            // If the cauldron held a non-zero metadata, the new colour replaces the old one.
            if (Metadata != 0)
            {
                return rgb;
            }

            if (RGB == 0 && rgb != 0)
            {
                return rgb;
            }

            // An empty colour, or the packed default water colour, gives way to any new non-zero
            // colour.
            if ((RGB == 0 && rgb == 0) || (RGB == BlockColors.PackColor(BlockColors.DefaultCauldronWaterColor) && rgb != 0))
            {
                return rgb;
            }

            Color32 lhs = BlockColors.ExtractColor(RGB);
            Color32 rhs = BlockColors.ExtractColor(rgb);
            // Otherwise each channel is averaged with integer division and the old alpha is kept.
            // For example, (200,100,0) mixed with (100,51,50) gives (150,75,25).
            return BlockColors.PackColor(new Color32((byte)((lhs.r + rhs.r) / 2), (byte)((lhs.g + rhs.g) / 2), (byte)((lhs.b + rhs.b) / 2), lhs.a));
        }
    }
}
