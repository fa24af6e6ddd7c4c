/*
 * Defines a door that is two blocks tall and keeps its state in a metadata byte. The low two bits
 * pick one of four facings, bit 4 marks the door as open, bit 8 marks the upper half, and bit 16
 * is the flag the code calls left. GetMetadata builds the bytes for both halves at placement, and
 * DependentPut writes the upper half above the lower one. OnBlockActivated flips bit 4 on the
 * clicked half, then on its partner if the two now disagree. The size, offset and face methods
 * read the same bits, so the panel, its collision box and its cursor follow the door's state.
 * BreakBlock removes both halves together.
 */
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class DoorBlock : Block
    {
        private readonly IAudioController _audioController;
        /// <summary>
        /// Per-side texture rects: index 0 is for the lower half and index 1 for the upper half.
        /// RegisterTexture fills them and GetFace reads them.
        /// </summary>
        private readonly Rect[] _back;
        private readonly Rect[] _forward;
        private readonly Rect[] _left;
        private readonly Rect[] _right;
        /// <summary>
        /// The top and bottom rects are shared by both halves.
        /// </summary>
        private Rect _down;
        private Rect _up;

        public DoorBlock(byte id, BlockMaterial material, IAudioController audioController)
            : base(id, material)
        {
            _audioController = audioController;
            _forward = new Rect[2];
            _back = new Rect[2];
            _right = new Rect[2];
            _left = new Rect[2];
            // Not a full cube and not solid. It is marked transparent with zero light opacity, so
            // light passes through the thin panel.
            IsCube = false;
            IsSolid = false;
            IsTransparent = IsTransparentTexture = true;
            LightOpacity = 0;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateDoorBlockBuilder();
        }

        public override bool IsInteractive
        {
            get { return true; }
        }

        public override bool IsValidMetadata(short metadata)
        {
            // Any value from 0 to 31 passes, which covers every mix of the low three bits with
            // bits 8 and 16.
            return metadata <= 31;
        }

        public override Vector3 GetSize(byte metaData)
        {
            // Bit 4 (open) is part of this three-bit value, so opening the door swaps which axis
            // is thin. Closed value 0 gives a panel 0.125 thick on x, and the opened value 0|4 = 4
            // gives one 0.125 thick on z. Likewise 1 becomes 5 and goes from thin on z to thin on
            // x.
            switch (metaData & 7)
            {
                case 1:
                case 3:
                case 4:
                case 6:
                    return new Vector3(1f, 1f, 0.125f);
                case 0:
                case 2:
                case 5:
                case 7:
                    return new Vector3(0.125f, 1f, 1f);
                default:
                    return Vector3.one;
            }
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            // Adds 1.05 to the height, so the selection box is 2.05 tall and spans both halves.
            // GetCursorOffset then moves it half a block up or down, depending on which half was
            // hit.
            return GetSize(metaData) + new Vector3(0.05f, 1.05f, 0.05f);
        }

        public override Vector3 GetOffset(byte metaData)
        {
            Vector3 offset;
            var left = (metaData & 16) == 16;
            // Here isUp reads bit 4, the bit that is toggled on activation. Bit 8, the upper-half
            // flag, is not consulted in this method.
            var isUp = (metaData & 4) == 4;

            offset = new Vector3();
            switch (metaData & 7)
            {
                case 3:
                case 4:
                    if (isUp)
                    {
                        offset.Set(0f, 0f, 0f);
                    }
                    else if (left)
                    {
                        offset.Set(0f, 0f, 0f);
                    }
                    else
                    {
                        offset.Set(1f, 0f, 1f);
                    }

                    break;
                case 1:
                case 6:
                    if (isUp)
                    {
                        if (left)
                        {
                            offset.Set(-1f, 0f, -1f);
                        }
                        else
                        {
                            offset.Set(1f, 0f, 1f);
                        }
                    }
                    else if (left)
                    {
                        offset.Set(1f, 0f, 1f);
                    }
                    else
                    {
                        offset.Set(0f, 0f, 0f);
                    }

                    break;
                case 2:
                case 7:
                    if (isUp)
                    {
                        if (left)
                        {
                            offset.Set(-1f, 0f, 0f);
                        }
                        else
                        {
                            offset.Set(1f, 0f, 0f);
                        }
                    }
                    else if (left)
                    {
                        offset.Set(1f, 0f, 0f);
                    }
                    else
                    {
                        offset.Set(0f, 0f, 1f);
                    }

                    break;
                case 0:
                case 5:
                    if (isUp)
                    {
                        if (left)
                        {
                            offset.Set(0f, 0f, -1f);
                        }
                        else
                        {
                            offset.Set(0f, 0f, 1f);
                        }
                    }
                    else if (left)
                    {
                        offset.Set(0f, 0f, 1f);
                    }
                    else
                    {
                        offset.Set(1f, 0f, 0f);
                    }

                    break;
                default:
                    return Vector3.zero;
            }

            // When both flags are set, the chosen vector is negated. Example: value 22 (16|4|2)
            // gives &7 = 6, with both flags true. Case 1/6 sets (-1,0,-1), and the method returns
            // (1,0,1).
            return isUp && left ? -offset : offset;
        }

        public override Vector3 GetCollisionOffset(byte metaData)
        {
            Vector3 offset;
            var left = (metaData & 16) == 16;
            var up = (metaData & 4) == 4;

            offset = new Vector3();
            // Moves the 0.125-thick panel to the far edge of the cell by using 0.875 = 1 − 0.125
            // on the thin axis, or leaves it at 0. Bits 4 and 16 set together switch which edge is
            // used. Example: value 0 gives (0.875,0,0), so the panel covers x from 0.875 to 1.
            switch (metaData & 7)
            {
                case 3:
                case 4:
                    if (up && left)
                    {
                        offset.Set(0f, 0f, 0f);
                    }
                    else
                    {
                        offset.Set(0f, 0f, 0.875f);
                    }

                    break;
                case 1:
                case 6:
                    if (up && left)
                    {
                        offset.Set(0f, 0f, 0.875f);
                    }
                    else
                    {
                        offset.Set(0f, 0f, 0f);
                    }

                    break;
                case 2:
                case 7:
                    if (up && left)
                    {
                        offset.Set(0.875f, 0f, 0f);
                    }
                    else
                    {
                        offset.Set(0f, 0f, 0f);
                    }

                    break;
                case 0:
                case 5:
                    if (up && left)
                    {
                        offset.Set(0f, 0f, 0f);
                    }
                    else
                    {
                        offset.Set(0.875f, 0f, 0f);
                    }

                    break;
                default:
                    return Vector3.zero;
            }

            return offset;
        }

        public override Vector3 GetCursorOffset(byte metaData)
        {
            // Reuses the collision offset and shifts it by half a block: −0.5 when bit 8 marks the
            // upper half, +0.5 otherwise. Together with GetCursorSize, the box covers both halves
            // whichever half is hit.
            return GetCollisionOffset(metaData) + new Vector3(0f, (metaData & 8) == 8 ? -0.5f : 0.5f, 0f);
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Only the low two bits count: 0 is West, 1 North, 2 East and 3 South. These are the
            // inverse of the facing codes that GetMetadata writes.
            switch (direction & 3)
            {
                case 3:
                    return CardinalDirections.South;
                case 1:
                    return CardinalDirections.North;
                case 0:
                    return CardinalDirections.West;
                case 2:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Bit 8 selects the upper-half rect for the four side faces. Top and bottom use the
            // same rect for both halves.
            var isUp = (metaData & 8) == 8;
            switch (face)
            {
                case CubeFace.Front:
                    return _forward[isUp ? 1 : 0];
                case CubeFace.Back:
                    return _back[isUp ? 1 : 0];
                case CubeFace.Right:
                    return _right[isUp ? 1 : 0];
                case CubeFace.Left:
                    return _left[isUp ? 1 : 0];
                case CubeFace.Top:
                    return _up;
                case CubeFace.Bottom:
                    return _down;
                default:
                    return new Rect(0f, 0f, 0f, 0f);
            }
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // The door fills placePosition and the cell above it, so both cells are checked.
            var placePosition = hitPosition + (Vector3i) side;
            var upPosition = placePosition + Vector3i.Up;
            var upBlockData = map.GetBlockData(upPosition.X, upPosition.Y, upPosition.Z);
            var upBlock = map.GetBlock((int) upBlockData.Id);

            // Placement is refused when the cell above holds a destroyable block whose material is
            // not replaceable.
            if (upBlockData.IsDestroyable && upBlock != null && !upBlock.Material.Replaceable)
            {
                return false;
            }

            var placeBlock = map.GetBlock(placePosition.X, placePosition.Y, placePosition.Z);
            // True unless the target cell already holds a block of snow or grass material.
            var isPlaceBlockGround = !(placeBlock != null &&
                                       (placeBlock.Material == BlockMaterial.Snow ||
                                        placeBlock.Material == BlockMaterial.Grass));

            var downPosition = placePosition + Vector3i.Down;
            var downBlock = map.GetBlock(downPosition.X, downPosition.Y, downPosition.Z);

            // The supporting block must exist, be opaque, not be leaves, and not have id 44 or 60.
            var isDownBlockGround = downBlock != null &&
                                    !downBlock.IsTransparent &&
                                    downBlock.Material != BlockMaterial.Leaves &&
                                    downBlock.Id != 44 &&
                                    downBlock.Id != 60;
            // Besides the base rules, placement is allowed only on the top face of the clicked
            // block.
            return isDownBlockGround && isPlaceBlockGround && base.CanBePlaced(map, side, hitPosition) &&
                   side == CardinalDirections.Top;
        }

        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            var blockMetadata = new BlockMetadata();
            Vector3i leftUpPosition;

            // DataLo gets the facing code from the placement direction. leftUpPosition is the cell
            // one up and one sideways from the cursor, which is checked for an existing door.
            switch (direction)
            {
                case CardinalDirections.East:
                    blockMetadata.DataLo = 2;
                    leftUpPosition = new Vector3i(0, 1, -1);
                    break;
                case CardinalDirections.West:
                    blockMetadata.DataLo = 0;
                    leftUpPosition = new Vector3i(0, 1, 1);
                    break;
                case CardinalDirections.South:
                    blockMetadata.DataLo = 3;
                    leftUpPosition = new Vector3i(-1, 1, 0);
                    break;
                case CardinalDirections.North:
                    blockMetadata.DataLo = 1;
                    leftUpPosition = new Vector3i(1, 1, 0);
                    break;
                default:
                    blockMetadata.DataLo = 2;
                    leftUpPosition = new Vector3i(-1, 1, 0);
                    break;
            }

            var normalized = cursorPos + leftUpPosition;
            var blockData = map.GetBlockData(normalized.X, normalized.Y, normalized.Z);
            // If that neighbour is this door type with exactly the same facing value, bit 16 is
            // set. Example: North gives 1 and checks cursorPos + (1,1,0). A match turns DataLo
            // into 17.
            if (blockData.Id != 0 && blockData.Id == Id && blockData.Metadata == blockMetadata.DataLo)
            {
                blockMetadata.DataLo |= 16;
            }

            // The upper half uses the same byte with bit 8 added, so 17 becomes 25.
            blockMetadata.DataHi = (byte) (blockMetadata.DataLo | 8);

            return blockMetadata;
        }

        public override Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService,
            Vector3i position, BlockData blockData)
        {
            // Which half was clicked is read from bit 8 before the data changes.
            var up = (blockData.Data & 8) == 8;
            // Flips bit 4 through Data and stores the clicked half using its Metadata.
            blockData.Data = (byte) (blockData.Metadata ^ 4);
            blocksProcessService.PutBlockData(blockData.Id, blockData.Metadata, position, false, false);

            // After the flip, bit 4 being set means the door has just opened, so the open sound
            // plays.
            if ((byte) (blockData.Data & 4) > 0)
            {
                _audioController.PlayDoorOpen();
            }
            else
            {
                _audioController.PlayDoorClose();
            }

            // The partner half is one cell below an upper half, or one cell above a lower half.
            var doubleBlockPosition = position + (up ? Vector3i.Down : Vector3i.Up);
            var doubleBlockData = map.GetBlockData(doubleBlockPosition);

            // The partner is flipped only when its bit 4 now differs. This brings a pair that was
            // out of step into line, instead of keeping it swapped.
            if ((((blockData.Metadata & 4) == 4) != ((doubleBlockData.Metadata & 4) == 4)))
            {
                doubleBlockData.Data = (byte) (doubleBlockData.Metadata ^ 4);
                blocksProcessService.PutBlockData(doubleBlockData.Id, doubleBlockData.Metadata, doubleBlockPosition,
                    false, false);
            }

            // Returns the lower half's position in both cases.
            return up ? doubleBlockPosition : position;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            // Bits 0–3 are always set, at four vertices each, which gives the starting count of
            // 16. Only bits 4 and 5 are tested against neighbours.
            vertexCount = 16;
            var result = (byte) (initResult | 15);
            var localPosition = Chunk.ToLocalPosition(worldPos);
            var chunkPosition = Chunk.ToChunkPosition(worldPos);
            var chunk = map.GetChunk(chunkPosition);

            for (var i = 4; i < 6; i++)
            {
                var faceMask = (byte) (1 << i);
                // A face already set in initResult is kept without looking up the neighbour.
                if ((result & faceMask) == faceMask)
                {
                    continue;
                }

                BlockData sideBlockData;

                var sideLocalPosition = localPosition + Vector3i.Directions[i];

                // Neighbours inside this chunk (x and z in 0–15, y below Chunk.SIZE_Y) are read
                // from the chunk directly. All others go through the map.
                if (sideLocalPosition.X >= 0 && sideLocalPosition.X < 16 && sideLocalPosition.Y >= 0 &&
                    sideLocalPosition.Y < Chunk.SIZE_Y &&
                    sideLocalPosition.Z >= 0 && sideLocalPosition.Z < 16)
                {
                    sideBlockData = chunk.GetBlockData(sideLocalPosition.X, sideLocalPosition.Y,
                        sideLocalPosition.Z);
                }
                else
                {
                    var sidePos = worldPos + Vector3i.Directions[i];
                    sideBlockData = map.GetBlockData(sidePos.X, sidePos.Y, sidePos.Z);
                }

                // A neighbour with id 255 leaves the face unset.
                if (sideBlockData.Id == 255)
                {
                    continue;
                }

                // The face shows next to air (id 0) or next to a transparent-textured block of a
                // different id, so two doors touching hide their shared face. Example: both faces
                // against air give result 63 and a vertexCount of 24.
                if (sideBlockData.Id == 0 ||
                    sideBlockData.IsTransparentTexture && sideBlockData.Id != blockData.Id)
                {
                    result |= faceMask;
                    vertexCount += 4;
                }
            }

            return result;
        }

        public override void DependentPut(IBlocksProcessService blockProcessService, byte blockData, Vector3i blockPos)
        {
            // A byte with bit 8 already set returns at once, so an upper half never places another
            // block above itself.
            if ((blockData & 8) == 8)
            {
                return;
            }

            // The upper half is written one cell up with bit 8 added, before the base step runs.
            blockProcessService.PutBlockData(Id, (byte) (blockData | 8), blockPos + Vector3i.Up, false, false);
            base.DependentPut(blockProcessService, blockData, blockPos);
        }

        public bool IsDoorOpen(IMap map, int x, int y, int z)
        {
            // Bit 4 of the stored metadata is the open flag.
            return (map.GetBlockData(x, y, z).Metadata & 4) != 0;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            var textureLower = TextureName + "_lower";
            var textureUpper = TextureName + "_upper";

            // The front uses the lower and upper rects passed through Scale(-1, 1), while the back
            // uses them unchanged.
            _forward[0] = atlasResources.GetBlockTextureRect(textureLower).Scale(-1f, 1f);
            _forward[1] = atlasResources.GetBlockTextureRect(textureUpper).Scale(-1f, 1f);

            _back[0] = atlasResources.GetBlockTextureRect(textureLower);
            _back[1] = atlasResources.GetBlockTextureRect(textureUpper);

            // The side, top and bottom rects are scaled by 0.125 on one axis, which matches the
            // 0.125 panel thickness from GetSize. Both side slots, including the upper one, take
            // the lower texture.
            _right[0] = atlasResources.GetBlockTextureRect(textureLower).Scale(0.125f, 1f);
            _right[1] = atlasResources.GetBlockTextureRect(textureLower).Scale(0.125f, 1f);

            _left[0] = atlasResources.GetBlockTextureRect(textureLower).Scale(0.125f, 1f);
            _left[1] = atlasResources.GetBlockTextureRect(textureLower).Scale(0.125f, 1f);

            _up = atlasResources.GetBlockTextureRect(textureLower).Scale(1f, 0.125f);
            _down = atlasResources.GetBlockTextureRect(textureLower).Scale(1f, 0.125f);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map,
            Vector3i position, Vector3i direction)
        {
            // Only a change reported with direction Up is handled.
            if (direction != Vector3i.Up)
            {
                return;
            }

            // When no block is found at position, the block one cell above it is broken without an
            // event. BreakBlock returns early if that cell is not a door.
            if (map.GetBlock(position.X, position.Y, position.Z) == null)
            {
                BreakBlock(map, blockProcessService, position + Vector3i.Up, null, false);
            }
        }

        public override void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position,
            float? particlesLight = null, bool sendEvent = true)
        {
            var blockData = map.GetBlockData(position.X, position.Y, position.Z);

            // Nothing happens unless the cell still holds a door.
            if (!blockData.IsDoor)
            {
                return;
            }

            var isUp = (blockData.Data & 8) == 8;

            // Only the lower half's removal carries sendEvent, so breaking from either half raises
            // it once. Here it is raised for a lower half, and below for the partner when the
            // clicked half was the upper one.
            blockProcessService.RemoveBlockData(position, !isUp & sendEvent, !isUp & sendEvent);

            var doorClockPos = isUp ? position + Vector3i.Down : position + Vector3i.Up;


            var doorHeightBlockData = map.GetBlockData(doorClockPos.X, doorClockPos.Y, doorClockPos.Z);
            // The partner is removed only if it is still a door, so a half that is already gone is
            // left alone.
            if (doorHeightBlockData.IsDoor)
            {
                blockProcessService.RemoveBlockData(doorClockPos, isUp & sendEvent, isUp & sendEvent);
            }
        }
    }
}
