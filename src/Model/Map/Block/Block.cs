/*
 * The base definition shared by every block id: it holds flags taken from the material, fluent
 * setters that configure it, and virtual hooks for placement, activation, breaking, geometry and
 * collision that subclasses override. Geometry queries fall through from map-aware overloads to
 * metadata-only ones, so overriding the simplest overload also changes what builds on it: cursor
 * size, center offset and collision boxes all derive from GetSize and GetOffset. Mesh building
 * goes through the IBlockBuilder assigned in InitBuilder. The texture rectangle and the localised
 * name are filled in only when RegisterTexture and UpdateLocalization run, after SetTextureName
 * and SetKeyName.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block
{
    public class Block
    {
        /// <summary>
        /// Bounds and shift used by GetCrashParticleFace to jitter the particle texture origin by 0
        /// to 0.04 atlas units.
        /// </summary>
        protected const float MinParticleFaceOffset = 0F;
        protected const float MaxParticleFaceOffset = 0.04F;
        protected const float ParticleFaceAdjustFactor = 0.03F;

        /// <summary>
        /// One generator shared by all blocks and subclasses for particle randomness.
        /// </summary>
        protected static readonly System.Random Rnd = new System.Random();

        /// <summary>
        /// Atlas rectangle stored by RegisterTexture; until then it is a default Rect, and GetFace
        /// returns it for every face.
        /// </summary>
        private Rect _texture;
        /// <summary>
        /// Padding added to a block's size so the selection cursor is slightly larger than the
        /// block, e.g. a 1x1x1 block gets a 1.05x1.05x1.05 cursor.
        /// </summary>
        protected static readonly Vector3 DefaultCursorSize = new Vector3(0.05f, 0.05f, 0.05f);

        /// <summary>
        /// Translucency is the material's liquid flag except for ids 10 and 11. Light opacity is 15
        /// for non-transparent blocks and 0 for transparent ones. The remaining defaults describe a
        /// full, solid, unpowered cube with slipperiness 0.6.
        /// </summary>
        public Block(byte id, BlockMaterial material)
        {
            Id = id;
            Material = material;
            IsTransparent = material.IsTransparent;
            IsTranslucent = material.IsLiquid && Id != 10 && Id != 11;
            IsTransparentTexture = material.IsTransparent;
            Slipperiness = 0.6F;
            CanProvidePower = false;
            BlockContainer = false;
            IsCube = true;
            IsSolid = true;
            IconLocalYScale = 1f;
            LightOpacity = (byte)(IsTransparent ? 0 : 15);
        }

        protected virtual Vector3 DefaultSize
        {
            get { return Vector3.one; }
        }

        protected virtual Vector3 DefaultCenterOffset
        {
            get { return Vector3.zero; }
        }

        /// <summary>
        /// Set by InitBuilder; while null, Build returns false and BuildTool returns
        /// MeshData.Empty.
        /// </summary>
        protected IBlockBuilder BlockBuilder { get; set; }
        public Vector3[][] Vertices { get; protected set; }
        public byte Id { get; private set; }
        protected string Name { get; private set; }
        protected string TextureName { get; private set; }

        public ItemCategory ItemCategory { get; private set; }

        public int FuelTime { get; private set; }

        public BlockMaterial Material { get; private set; }

        public byte LightOpacity { get; protected set; }

        public bool IsTransparent { get; protected set; }
        public bool IsTransparentTexture { get; protected set; }
        public bool IsTranslucent { get; protected set; }
        public float BlockHardness { get; protected set; }
        public float BlockResistance { get; protected set; }

        public bool BlockContainer { get; protected set; }

        public float Slipperiness { get; set; }

        public bool CanProvidePower { get; protected set; }

        public bool IsCube { get; protected set; }

        public bool IsSolid { get; protected set; }

        public float IconLocalYScale { get; protected set; }

        public bool DontAddToPalette { get; private set; }

        public bool IsValid { get; private set; }

        /// <summary>
        /// 0xFF is also the id of BlockDataFactory.StubBlockData.
        /// </summary>
        public bool IsStub
        {
            get { return Id == 0xFF; }
        }

        /// <summary>
        /// A value above 1 makes GetMetadata store the current sub-block index instead of
        /// direction-based metadata.
        /// </summary>
        public virtual int SubBlocksCount
        {
            get { return 1; }
        }

        public virtual bool IsThin
        {
            get { return false; }
        }

        /// <summary>
        /// Must run before Build or BuildTool. Vertices is copied from the builder, so it reflects
        /// whichever builder the override creates.
        /// </summary>
        public virtual void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateSimpleBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        /// Stores the value scaled by 1.25, e.g. 4 becomes 5. Calling it after SetHardness
        /// overwrites the floor that SetHardness applied.
        /// </summary>
        public Block SetResistance(float resistance)
        {
            BlockResistance = resistance * 1.25F;
            return this;
        }

        /// <summary>
        /// Raises resistance to at least five times the hardness. Example: resistance 3 with
        /// hardness 2 becomes 10, while resistance 12.5 stays as it is.
        /// </summary>
        public Block SetHardness(float hardness)
        {
            BlockHardness = hardness;

            if (BlockResistance < hardness * 5F)
            {
                BlockResistance = hardness * 5F;
            }

            return this;
        }

        public virtual bool IsValidMetadata(short metadata)
        {
            return true;
        }

        public Block SetFuelTime(int fuelTime)
        {
            FuelTime = fuelTime;
            return this;
        }

        /// <summary>
        /// Hardness -1 is the value IsBlockBreakable checks for, so BreakBlock removes nothing for
        /// such blocks.
        /// </summary>
        public Block SetBlockUnbreakable()
        {
            SetHardness(-1F);
            return this;
        }

        /// <summary>
        /// Localisation key that UpdateLocalization resolves into Name; Name stays null until that
        /// call.
        /// </summary>
        private string _keyName;

        public Block SetKeyName(string name)
        {
            _keyName = name;
            return this;
        }

        public Block SetTextureName(string textureName)
        {
            TextureName = textureName;
            return this;
        }

        public Block SetItemCategory(ItemCategory itemCategory)
        {
            ItemCategory = itemCategory;
            return this;
        }

        public virtual string GetName(byte metaData = 0)
        {
            return Name;
        }

        /// <summary>
        /// The target cell is the neighbour of the hit block on the given side. Placing is allowed
        /// only when that cell is empty or has replaceable material, its chunk is not a spawn
        /// chunk, and the hit block is neither a cross block nor id 118.
        /// </summary>
        public virtual bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            Vector3i pos = hitPosition + (Vector3i) side;

            Block targetBlock = map.GetBlock(pos.X, pos.Y, pos.Z);
            BlockData hitBlockData = map.GetBlockData(hitPosition.X, hitPosition.Y, hitPosition.Z);
            bool isSpawnChunk = map.GetChunk(Chunk.ToChunkPosition(pos)).IsSpawnChunk;
            bool isReplaceable = targetBlock == null || targetBlock.Material.Replaceable;

            return (isReplaceable && !isSpawnChunk && !hitBlockData.IsCrossBlock && hitBlockData.Id != 118);
        }

        /// <summary>
        /// Forwards to the overload without a direction, so a subclass can override whichever form
        /// it needs. The base returns null.
        /// </summary>
        public virtual Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData, CardinalDirections playerDirection)
        {
            return OnBlockActivated(map, blocksProcessService, position, blockData);
        }

        public virtual Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
        {
            return null;
        }

        public virtual void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
        {
        }

        /// <summary>
        /// The sendEvent flag is passed to both boolean arguments of RemoveBlockData.
        /// </summary>
        public virtual void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position, float? particlesLight = null, bool sendEvent = true)
        {
            if (IsBlockBreakable) {
                blockProcessService.RemoveBlockData(position, sendEvent, sendEvent);
            }
        }

        public virtual ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            return null;
        }

        public virtual CubeFace TransformFace(CubeFace localFace, CardinalDirections dir)
        {
            return localFace;
        }

        /// <summary>
        /// Transparent blocks return the zero vector. Other blocks return the direction vector for
        /// the face, indexed by the face's enum value.
        /// </summary>
        public virtual Vector3i GetAlphaCoords(CubeFace face)
        {
            return IsTransparent ? Vector3i.Zero : Vector3i.Directions[(int)face];
        }

        public virtual Vector3 GetSize(byte metaData)
        {
            return Vector3.one;
        }

        public virtual Vector3 GetSize(byte metaData, IMap map, Vector3i position) {
            return GetSize(metaData);
        }

        /// <summary>
        /// For the base size this is (1.05, 1.05, 1.05).
        /// </summary>
        public virtual Vector3 GetCursorSize(byte metaData)
        {
            return GetSize(metaData) + DefaultCursorSize;
        }

        public virtual Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position) {
            return GetCursorSize(metaData);
        }

        /// <summary>
        /// Half the size plus the cursor offset. With the base defaults this is (0.5, 0.5, 0.5).
        /// </summary>
        public virtual Vector3 GetCenterOffset(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData) / 2f + GetCursorOffset(metaData, map, position);
        }

        public virtual Vector3 GetOffset(byte metaData, Vector3i position)
        {
            return GetOffset(metaData);
        }

        public virtual Vector3 GetOffset(byte metaData)
        {
            return Vector3.zero;
        }

        public virtual Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position) {
            return GetCollisionOffset(metaData);
        }

        /// <summary>
        /// Collision and cursor offsets both fall back to GetOffset, so a single override of
        /// GetOffset moves all three.
        /// </summary>
        public virtual Vector3 GetCollisionOffset(byte metaData)
        {
            return GetOffset(metaData);
        }

        public virtual Vector3 GetCursorOffset(byte metaData)
        {
            return GetOffset(metaData);
        }

        public virtual Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            return GetCursorOffset(metaData);
        }

        /// <summary>
        /// Multi-part blocks encode which part is being placed. Single blocks defer to the
        /// direction-based overload, which returns default metadata in the base class.
        /// </summary>
        public virtual BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos, byte currentSubBlock)
        {
            return SubBlocksCount > 1 ? new BlockMetadata(currentSubBlock) : GetMetadata(direction, map, cursorPos);
        }

        public virtual BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            return new BlockMetadata();
        }

        public bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            return BlockBuilder != null && BlockBuilder.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block, rgb);
        }

        public IMeshData BuildTool(byte metaData = 0)
        {
            return BlockBuilder != null ? BlockBuilder.BuildTool(this, metaData): MeshData.Empty;
        }

        public virtual Vector3 DroppableItemScale
        {
            get
            {
                return new Vector3(0.3f, 0.3f, 0.3f);
            }
        }

        public virtual Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return GetFace(face, metaData: metaData);
        }

        /// <summary>
        /// The base returns the same rectangle regardless of face, direction or metadata.
        /// </summary>
        public virtual Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return _texture;
        }

        public virtual void RegisterTexture(IAtlasResources atlasResources)
        {
            _texture = atlasResources.GetBlockTextureRect(TextureName);
        }

        public virtual CardinalDirections GetDirection(int direction, Vector3i position)
        {
            return GetDirection(direction);
        }

        public virtual CardinalDirections GetDirection(int direction)
        {
            return CardinalDirections.North;
        }

        /// <summary>
        /// Ids 8 and 9 are among the ids that BlockData.IsFluid also counts.
        /// </summary>
        public bool IsWater { get { return Id == 8 || Id == 9; } }

        public virtual bool IsPlacedRelativePlayer()
        {
            return true;
        }

        public bool IsBlockBreakable
        {
            // Compares with a 1e-6 tolerance so that a hardness stored as -1 still matches after
            // float rounding.
            get { return !MathU.Approximately(BlockHardness, -1F, 1e-06f); }
        }

        public virtual bool IsInteractive
        {
            get { return false; }
        }

        // Почти как IsInteractive
        public virtual bool CanBeOpen
        {
            get { return false; }
        }

        /// <summary>
        /// Bit i of the result marks the face toward Vector3i.Directions[i] as visible. Bits
        /// already set in initResult are kept and counted without a lookup. A neighbour is read
        /// from this chunk when the shifted local position lies inside it, otherwise from the map.
        /// A stub neighbour sets bit 128 and leaves the face bit clear. A face shows when the
        /// neighbour is empty, or has a transparent texture and a different id, so two equal
        /// transparent blocks hide their shared face. Each visible face adds 4 vertices, e.g. three
        /// visible faces give a vertexCount of 12.
        /// </summary>
        public virtual byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            byte result = initResult;
            Vector3i localPos = Chunk.ToLocalPosition(worldPos);
            Vector2i chunkPos = Chunk.ToChunkPosition(worldPos);
            IChunk chunk = map.GetChunk(chunkPos);

            vertexCount = 0;
            for(int i = 0; i < Vector3i.Directions.Length; i++) {
                byte flag = (byte) (1 << i);

                if ((result & flag) == flag) {
                    vertexCount += 4;
                    continue;
                }

                BlockData nearBlockData;
                Vector3i pos = localPos + Vector3i.Directions[i];
                if (pos.X >= 0 && pos.X < Chunk.SIZE_X &&
                    pos.Y >= 0 && pos.Y < Chunk.SIZE_Y &&
                    pos.Z >= 0 && pos.Z < Chunk.SIZE_Z) {
                    nearBlockData = chunk.GetBlockData(pos.X, pos.Y, pos.Z);
                } else {
                    Vector3i globalPos = worldPos + Vector3i.Directions[i];

                    nearBlockData = map.GetBlockData(globalPos.X, globalPos.Y, globalPos.Z);
                }

                if (nearBlockData.Id == BlockDataFactory.StubBlockData.Id) {
                    result |= 128;
                    continue;
                }

                if (nearBlockData.Id == 0 || (nearBlockData.IsTransparentTexture && nearBlockData.Id != blockData.Id)) {
                    result |= flag;
                    vertexCount += 4;
                }
            }

            return result;
        }

        public Block SetDontAddToPalette(bool dontAdd = true)
        {
            DontAddToPalette = dontAdd;
            return this;
        }

        public Block SetValidState(bool isValid)
        {
            IsValid = isValid;
            return this;
        }

        /// <summary>
        /// The box is added only when it exists, it intersects the entity box and the cell's data
        /// is an obstacle. A null list turns the call into a pure test, which is how HasCollision
        /// uses it.
        /// </summary>
        public virtual bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB, List<AABB> collisionList)
        {
            AABB box = GetCollisionBoundingBox(blockData, x, y, z, map);

            if (box != null && entityAABB.IntersectWith(box) && blockData.IsObstacle) {
                if (collisionList != null) {
                    collisionList.Add(box);
                }

                return true;
            }

            return false;
        }

        public bool HasCollision(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB) {
            return AddCollisionBoxesToList(map, x, y, z, blockData, entityAABB, null);
        }

        /// <summary>
        /// The box spans from position plus offset to position plus offset plus collision size.
        /// With the base defaults, the block at (3,4,5) gives (3,4,5)-(4,5,6). Boxes come from
        /// AABBPool.
        /// </summary>
        public virtual AABB GetCollisionBoundingBox(BlockData blockData, int x, int y, int z, IMap map) {
            Vector3i pos = new Vector3i(x, y, z);
            Vector3 offset = GetCollisionOffset(blockData.Metadata, map, pos);
            Vector3 end = GetCollisionSize(blockData.Metadata, map, pos) + offset;

            return AABB.AABBPool.GetAABB(x + offset.x, y + offset.y, z + offset.z, x + end.x, y + end.y, z + end.z);
        }

        public virtual Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position) {
            return GetSize(metaData);
        }

        public AABB GetCollisionBoundingBox(BlockData blockData, Vector3i pos, IMap map) {
            return GetCollisionBoundingBox(blockData, pos.X, pos.Y, pos.Z, map);
        }

        public virtual Vector2 GetCrashParticleFace(byte metaData = 0) {
            // NextDouble/10 lies in [0, 0.1). Subtracting 0.03 and clamping gives [0, 0.04], so
            // about 30% of draws give exactly 0 and about 30% give exactly 0.04. The offset is
            // added to both coordinates of the left face's rectangle origin.
            float posOffset = MathU.Clamp((float) Rnd.NextDouble() / 10f - ParticleFaceAdjustFactor, MinParticleFaceOffset, MaxParticleFaceOffset);
            Rect rect = GetPreviewFace(CubeFace.Left, metaData);

            return new Vector2(rect.x + posOffset, rect.y + posOffset);
        }

        /// <summary>
        /// Looks up the key from SetKeyName in the "Blocks" group. Run it again to refresh Name
        /// after a language change.
        /// </summary>
        public virtual void UpdateLocalization()
        {
            Name = LangResources.Get(_keyName, "Blocks");
        }

        public virtual void DependentPut(IBlocksProcessService blockProcessService, byte blockData, Vector3i blockPos)
        {
        }

        /// <summary>
        /// White leaves the particle texture untinted.
        /// </summary>
        public virtual Color GetCrashParticleColor(byte metadata)
        {
            return Color.white;
        }
    }
}
