/*
 * Loads chunks for singleplayer. On a chunk data event it asks the chunk provider for the listed
 * chunks, and each chunk that arrives goes through OnChunkDataReady. That method adds cauldron
 * block entities to the content, fills the height maps, stores the chunk through the base class
 * and computes its raw light. It then registers its non-empty blocks with the tick service and
 * fully lights any neighbour whose surroundings are now all loaded. The event subscription made in
 * the constructor is removed in Release.
 */
using System.Collections.Generic;
using protocol;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.ChunkContent;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;
using Planet.Controller;
using Planet.Controller.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ChunkContent
{
	public class SingleplayerChunkContentProvider : ChunkContentProvider, ISingleplayerChunkContentProvider
	{
		private readonly ISingleplayerChunkProvider _singleplayerChunkProvider;
		private readonly ISingleplayerChunkEventService _singleplayerChunkEventService;
		private readonly ILightCalculationService _lightCalculationService;
		private readonly ITickBlocksService _tickBlocksService;
		private readonly ITileEntityService _tileEntityService;

		public SingleplayerChunkContentProvider(IProcessEventService processEventService,
		                                        ISingleplayerChunkEventService singleplayerChunkEventService,
		                                        IChunkContentFactory chunkContentFactory,
		                                        ILightCalculationService lightCalculationService,
		                                        IBlockSet blockSet,
		                                        IBlockDataFactory blockDataFactory,
		                                        IChunkletsController chunkletsController,
		                                        IMap map,
		                                        ISingleplayerChunkProvider singleplayerChunkProvider,
		                                        ITickBlocksService tickBlocksService,
		                                        IThreadController threadController,
		                                        ITileEntityService tileEntityService) :
		base(processEventService, chunkContentFactory, blockDataFactory, chunkletsController, map, threadController, blockSet)
		{
			_singleplayerChunkEventService = singleplayerChunkEventService;
			_lightCalculationService = lightCalculationService;
			_singleplayerChunkProvider = singleplayerChunkProvider;
			// This subscription keeps the provider reachable from the event service until Release
			// removes it.
			_singleplayerChunkEventService.ChunkDataEvent += ProcessEventServiceOnChunkDataEvent;
			_tickBlocksService = tickBlocksService;
			_tileEntityService = tileEntityService;
		}

		private void ProcessEventServiceOnChunkDataEvent(List<Vector2i> chunkList)
		{
			// OnChunkDataReady is invoked once per delivered chunk with that chunk's position.
			_singleplayerChunkProvider.GetChunks(chunkList, OnChunkDataReady);
		}

		private void OnChunkDataReady(Vector2i position, IChunkContent chunkContent)
		{
			chunkContent.AttackMobsAllowed = 3;
			// A null result means the chunk has no tile entities, and the block-entity step is
			// skipped.
			List<ISingleplayerTileEntity> tileEntitiesByChunk = _tileEntityService.GetTileEntitiesByChunk(position);
			if (tileEntitiesByChunk != null)
			{
				foreach (ISingleplayerTileEntity tileEntity in tileEntitiesByChunk)
				{
					// Only cauldron tile entities become open block entities; every other type is
					// ignored here.
					if (tileEntity.Type == pBlockEntityType.BE_Cauldron)
					{
						// The cast assumes every tile entity of cauldron type is a
						// SingleplayerCauldronTileEntity; any other class would throw
						// InvalidCastException.
						var cauldron = (SingleplayerCauldronTileEntity) tileEntity;
						chunkContent.OpenBlockEntities.Add(new pBlockEntity
						{
							type = tileEntity.Type,
							cauldron = new pCauldron
							{
								potion = new pItem
								{
									rgb = cauldron.RGB,
									metadata = cauldron.Metadata,
									type = 373
								}
							},
							block_index = TDLBlockParser.PackPos(Chunk.ToLocalPosition(tileEntity.BlockPosition)),
							chunk_position = new pChunkPosition
							{
								z = position.Z,
								x = position.X
							}
						});
					}
				}
			}
			// Height maps are filled from the raw block array before the content is handed to
			// UpdateChunkData.
			CalculateHeightMaps(chunkContent);
			IChunk chunk = UpdateChunkData(position, chunkContent, false);
			// A null chunk ends processing: no light, no tick registration and no neighbour checks
			// take place.
			if (chunk == null)
			{
				return;
			}
			// Raw light is computed only for chunks not already marked as lit.
			if (!chunk.LightCalculated)
			{
				_lightCalculationService.ComputeRawLightForChunk(chunk);
			}
			OnSetChunk(chunk);
			SubscribeDynamicBlocks(chunk);
			// A new chunk may complete a neighbour's surroundings; each unlit neighbour that is on
			// the map is lit once all its own neighbours are non-stub.
			for (int i = 0; i < Vector2i.AllDirections.Length; i++)
			{
				Vector2i neighbourPosition = chunk.Position + Vector2i.AllDirections[i];
				IChunk neighbourChunk = Map.GetChunk(neighbourPosition);
				// GetChunk is used without a null check, so it must return an object, possibly a
				// stub, for every neighbour position.
				if(!neighbourChunk.IsStub && !neighbourChunk.LightCalculated && IsReadyForLightCalculation(neighbourChunk))
				{
					// Each call gets a fresh empty set.
					_lightCalculationService.ComputeLightForChunk(neighbourChunk, DirtyStatus.LightDirty,new HashSet<Vector3i>());
				}
			}
		}

		private void CalculateHeightMaps(IChunkContent chunkContent)
		{
			for (int i = 0; i < Chunk.SIZE_X_Z; i++)
			{
				for (int j = 0; j < Chunk.SIZE_X_Z; j++)
				{
					CalculateHeightMap(i, j, chunkContent);
				}
			}
		}

		private void CalculateHeightMap(int x, int z, IChunkContent chunkContent)
		{
			for (int i = 0; i < Chunk.SIZE_Y; i++)
			{
				// Block layout is x-major, then y, then z: index = z + (y << SIZE_X_Z_BITS) + (x
				// << SIZE_YZ_BITS).
				int index = z + (i << Chunk.SIZE_X_Z_BITS) + (x << Chunk.SIZE_YZ_BITS);
				BlockData blockData = chunkContent.Blocks[index];
				if (!blockData.IsTransparent || blockData.IsFluid)
				{
					// The scan runs bottom to top and overwrites, so the entry ends as one above
					// the highest opaque or fluid block. A column with no such block leaves the
					// entry untouched.
					chunkContent.HeightMap[x][z] = (short) (i + 1);
				}
				BlockMaterial blockMaterial = Map.GetBlockMaterial(blockData.Id);
				if (blockMaterial.BlocksMovement || blockMaterial.IsLiquid)
				{
					// Uses block material rather than transparency: movement-blocking or liquid
					// blocks set the precipitation height, again to one above the highest match.
					chunkContent.PrecipitationHeightMap[x][z] = (byte) (i + 1);
				}
			}
		}

		private bool IsReadyForLightCalculation(IChunk chunk)
		{
			for (int i = 0; i < Vector2i.AllDirections.Length; i++)
			{
				Vector2i position = chunk.Position + Vector2i.AllDirections[i];
				IChunk neighbourChunk = Map.GetChunk(position);
				// A single stub neighbour in any direction is enough to defer lighting.
				if(neighbourChunk.IsStub)
				{
					return false;
				}
			}
			return true;
		}

		private void SubscribeDynamicBlocks(IChunk chunk)
		{
			for (int i = 0; i < Chunk.SIZE_X_Z; i++)
			{
				for (int j = 0; j < Chunk.SIZE_X_Z; j++)
				{
					// Runs over the same height range as the height-map scan.
					for (int k = 0; k < Chunk.SIZE_Y; k++)
					{
						int blockId = chunk.GetBlockId(i, k, j);
						// Empty (id 0) and stub blocks are skipped; every other block is passed to
						// the tick service, which gets world coordinates.
						if (blockId == 0 || blockId == BlockDataFactory.StubBlockData.Id)
						{
							continue;
						}
						var position = Chunk.ToWorldPosition(chunk.Position, i, k, j);
						_tickBlocksService.AddBlockWithTick(position, blockId);
					}
				}
			}
		}

		public override IList<IReleasable> Release()
		{
			// Unsubscribes before base release so no chunk data is delivered to a released
			// provider.
			_singleplayerChunkEventService.ChunkDataEvent -= ProcessEventServiceOnChunkDataEvent;
			return base.Release();
		}
	}
}
