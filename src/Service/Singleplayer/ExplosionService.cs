/*
 * Carries out explosions in two phases. First, rays leave the source toward every surface cell of
 * a 16×16×16 grid, losing strength with distance and block resistance. They break the blocks they
 * still have power for, turn TNT into active TNT entities and, on a random roll, drop items and
 * spawn the block's entities. Second, living entities and the player within twice the power are
 * damaged and pushed. The damage depends on distance and on the share of each entity's bounding
 * box visible from the source, which GetBlockDensity measures by raycasting. Ids of items dropped
 * in the first phase are collected so the second phase skips them.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public class ExplosionService : IExplosionService
    {
	    private IMap _map;
	    private IEntityPhysicsService _entityPhysicsService;
	    private IBlocksProcessService _blocksProcessService;
	    private IBlockDecoratorSet _blockSet;
	    private IItemStackFactory _itemStackFactory;
	    private IRayBoxCollisionService _rayBoxCollisionService;
	    private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;
	    private readonly ITileEntityService _tileEntityService;
	    private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;

        public ExplosionService(IMap map,
            IEntityPhysicsService entityPhysicsService,
            IBlocksProcessService blocksProcessService,
            IBlockDecoratorSet blockSet,
            IItemStackFactory itemStackFactory,
            IRayBoxCollisionService rayBoxCollisionService,
            ISingleplayerPlayerHolder singleplayerPlayerHolder,
            ITileEntityService tileEntityService,
            ISingleplayerEntityFactory singleplayerEntityFactory)
        {
            _map = map;
            _entityPhysicsService = entityPhysicsService;

            _blocksProcessService = blocksProcessService;
            _blockSet = blockSet;
            _itemStackFactory = itemStackFactory;
            _rayBoxCollisionService = rayBoxCollisionService;
            _singleplayerPlayerHolder = singleplayerPlayerHolder;
            _tileEntityService = tileEntityService;
            _singleplayerEntityFactory = singleplayerEntityFactory;
        }

        public void DoExplosion(ISingleplayerEntity explosionSource, float power )
        {
            var position = explosionSource.Position;

	        var blockList = new HashSet<Vector3i>();
	        var droppableItemsInside = new HashSet<long>();
		    // Drop chance in percent; power 4 gives (int)(100 / 8) = 12, and Random.Range(0, 100)
		    // ≤ 12 holds for 13 of its 100 values. Power 0.5 or less makes every roll succeed.
		    int dropRatio = (int)(100 / (power * 2));
		    for (int i = 0; i < 16; ++i)
		    {
			    for (int j = 0; j < 16; ++j)
			    {
				    for (int k = 0; k < 16; ++k)
				    {
					    // Only cells on the cube's surface cast rays: 4096 − 2744 = 1352
					    // directions.
					    if (i == 0 || i == 15 || j == 0 || j == 15 || k == 0 || k == 15)
					    {
						    // Maps grid index 0..15 onto −1..1 before normalizing.
						    float dirX = ((float)i / 15.0F * 2.0F - 1.0F);
						    float dirY = ((float)j / 15.0F * 2.0F - 1.0F);
						    float dirZ = ((float)k / 15.0F * 2.0F - 1.0F);
						    float dirSqrt = MathU.Sqrt(dirX * dirX + dirY * dirY + dirZ * dirZ);
						    dirX /= dirSqrt;
						    dirY /= dirSqrt;
						    dirZ /= dirSqrt;
						    // Each ray starts with a random strength between 0.7 and 1.3 times
						    // power.
						    float powerDecreasing = power * (0.7F + Random.value * 0.6F);
						    float x = position.x;
						    float y = position.y;
						    float z = position.z;

						    // Every 0.3-unit step costs 0.225, so a power-4 ray at full strength
						    // lasts about 5.2 / 0.225 ≈ 23 steps (≈ 6.9 blocks) through air.
						    for (; powerDecreasing > 0.0F; powerDecreasing -= 0.225f)
						    {
							    Vector3i worldPosition = (Vector3i) new Vector3(x, y, z);
							    BlockData blockData = _map.GetBlockData(worldPosition);
							    if (blockData.Id != 0)
							    {
								    Block block = _map.GetBlock(blockData.Id);
								    // Solid blocks cost extra: resistance 10 removes (2 + 0.3) ×
								    // 0.3 = 0.69.
								    powerDecreasing -= (block.BlockResistance / 5f + 0.3f) * 0.3f;
								    // A block breaks only if the ray survives its resistance. The
								    // set stops overlapping rays from processing the same position
								    // twice.
								    if (powerDecreasing > 0.0f && !blockList.Contains(worldPosition))
								    {
									    blockList.Add(worldPosition);
									    var blockDecorator = _blockSet[blockData.Id];
										if (blockData.Id == BlockFactory.TNTId)
									    {
											// TNT in range becomes an active TNT entity instead of
											// dropping items; the block is still broken below.
											var tnt = _entityPhysicsService.CreateTNT((Vector3) worldPosition +  new Vector3(0.5f,0,0.5f));
										    tnt.Activate(false);
									    }
									    else
									    {
											if(Random.Range(0,100) <= dropRatio)
											{
												var drop = blockDecorator.GetDropBlocks(blockData.Metadata);
												for (int l = 0; l < drop.Count; l++)
												{
													var dropPbItemStack = drop[l];
													var itemStack = _itemStackFactory.CreateItemStack(dropPbItemStack.item.type, (byte)dropPbItemStack.size, dropPbItemStack.item.metadata, 0);
													var droppableItem = _entityPhysicsService.CreateDroppableItem(itemStack, (Vector3) worldPosition + new Vector3(0.5f,0,0.5f));
													// Recorded so the damage phase skips these items.
													droppableItemsInside.Add(droppableItem.Id);
												}

												var entityTypes = blockDecorator.GetEntityTypes();
												if (entityTypes != null)
												{
													for (int l = 0; l < entityTypes.Count; l++)
													{
														var mob = (IMob)_singleplayerEntityFactory.CreateEntity(entityTypes[l]);
														mob.Initialize(MapEntityIdGenerator.NextId, (Vector3) worldPosition + new Vector3(0.5f,0,0.5f),MathU.RandomAngle(), entityTypes[l], true);
													    _entityPhysicsService.AddEntity(mob);
													}
												}
											}

                                            // Tile entities are handled whether or not the drop
                                            // roll succeeded, but each inventory stack gets its
                                            // own roll before the tile entity is removed.
                                            var chunkPosition = Chunk.ToChunkPosition(worldPosition);
                                            var localPosition = Chunk.ToLocalPosition(worldPosition);
                                            var tileEntity = _tileEntityService.Get(chunkPosition, localPosition);
                                            if (tileEntity != null)
                                            {
                                                if (tileEntity.HasInventory)
                                                {
                                                    foreach (ItemStack itemStack in tileEntity.Inventory)
                                                    {
                                                        if (itemStack != null && Random.Range(0, 100) <= dropRatio)
                                                        {
                                                            var droppableItem = _entityPhysicsService.CreateDroppableItem(itemStack, (Vector3) worldPosition);
                                                            // Spilled stacks get a small horizontal push in a
                                                            // random direction.
                                                            droppableItem.AddVelocity(Quaternion.Euler(0, Random.Range(0, 360), 0) 
                                                                * (Vector3.forward * (Random.Range(0.1f, 0.3f))));
                                                        }
                                                    }
                                                }
                                                _tileEntityService.Remove(chunkPosition, localPosition);
                                            }

									    }
										blockDecorator.Block.BreakBlock(_map, _blocksProcessService, worldPosition, null, false);
								    }
							    }

							    // The ray advances after every step, including through air.
							    x += dirX * 0.3f;
							    y += dirY * 0.3f;
							    z += dirZ * 0.3f;
						    }
					    }
				    }
			    }
		    }

		    var doubleExplosion = power * 2f;

            // The search box reaches one unit past the damage radius on each side.
            var minX = MathU.CeilToInt(position.x - doubleExplosion - 1f);
            var maxX = MathU.CeilToInt(position.x + doubleExplosion + 1f);
            var minY = MathU.CeilToInt(position.y - doubleExplosion - 1f);
            var maxY = MathU.CeilToInt(position.y + doubleExplosion + 1f);
            var minZ = MathU.CeilToInt(position.z - doubleExplosion - 1f);
            var maxZ = MathU.CeilToInt(position.z + doubleExplosion + 1f);
            var aabb = new AABB(minX, minY, minZ, maxX, maxY, maxZ);
	        // Only living entities are gathered. The source and any TNT are removed, and the
	        // player is added unconditionally, then filtered by distance like the rest.
	        var list = _entityPhysicsService.GetEntitiesWithinAABB(typeof(ILivingEntity), aabb);
            list.Remove(explosionSource);
	        list.RemoveAll(entity => entity.EntityType == EntityType.TNT);
		    list.Add(_singleplayerPlayerHolder.Player);

		    for (int k1 = 0; k1 < list.Count; ++k1)
		    {
			    var entity = list[k1];
				if (!droppableItemsInside.Contains(entity.Id))
			    {
				    // Distance is a fraction of the radius: with radius 8, an entity 4 away gives
				    // 0.5, and anything beyond 1 is skipped.
				    float distance = (entity.Position - position).magnitude / doubleExplosion;

				    if (distance <= 1.0D)
				    {
					    float difX = entity.Position.x - position.x;
					    // The push direction aims at the point Height above the entity's position.
					    float difY = entity.Position.y + entity.Height - position.y;
					    float difZ = entity.Position.z - position.z;
					    float difSqrt = MathU.Sqrt(difX * difX + difY * difY + difZ * difZ);

					    // Skips an entity whose aim point coincides with the source, which would
					    // make normalizing divide by zero.
					    if (MathU.Abs(difSqrt) > 0.000001f)
					    {
						    difX /= difSqrt;
						    difY /= difSqrt;
						    difZ /= difSqrt;

						    float blockDensity = GetBlockDensity(position, entity.BoundingBox);
						    double doubleR = (1.0D - distance) * (double)blockDensity;
							// Example: distance 0.5, full visibility and radius 8 give r = 0.5,
							// (0.25 + 0.5) / 2 × 8 × 8 + 1 = 25 damage.
							int damage = (int) ((doubleR * doubleR + doubleR) / 2.0D * 8.0D * doubleExplosion + 1.0D);
						    entity.DamageEntity(damage, protocol.pDamageType.DT_Explosion, explosionSource);

						    // The push is a unit vector, independent of damage or distance.
						    entity.AddVelocity(new Vector3(difX, difY, difZ));
					    }
				    }
			    }
		    }
	    }

        public IList<IReleasable> Release()
        {
            // The cleared fields are used by DoExplosion, so it must not run after Release; the
            // readonly fields are kept.
            _blockSet = null;
            _blocksProcessService = null;
            _entityPhysicsService = null;
            _itemStackFactory = null;
            _rayBoxCollisionService = null;
            _map = null;
            return new List<IReleasable>();
        }

        /// <summary>
        /// Returns the fraction of sample points in the entity's box that a ray from the explosion
        /// reaches without a hit. Steps along each axis are 1 / (2 × size + 1), so a box 0.6 wide
        /// gives step ≈ 0.455 and samples at 0, 0.455 and 0.909, three per axis.
        /// </summary>
        private float GetBlockDensity(Vector3 explosionPos, AABB entityBoundingBox)
        {
	        float f = 1.0F / ((entityBoundingBox.MaxX - entityBoundingBox.MinX) * 2f + 1f);
	        float f1 = 1.0F / ((entityBoundingBox.MaxY - entityBoundingBox.MinY) * 2f + 1f);
	        float f2 = 1.0F / ((entityBoundingBox.MaxZ - entityBoundingBox.MinZ) * 2f + 1f);
	        // Centres the sample grid in x and z: for width 0.6, (1 − 2 × 0.455) / 2 ≈ 0.045 is
	        // added to each sample coordinate.
	        float f3 = (1.0F - MathU.Floor(1/f) * f) / 2.0F;
	        float f4 = (1.0F - MathU.Floor(1/f2) * f2) / 2.0F;

	        // Steps are negative only when an extent is below −0.5, and then the density is 0.
	        if (f >= 0.0D && f1 >= 0.0D && f2 >= 0.0D)
	        {
		        int j1 = 0;
		        int k1 = 0;

		        for (float f5 = 0.0F; f5 <= 1.0F; f5 = (float)(f5 + f))
		        {
			        for (float f6 = 0.0F; f6 <= 1.0F; f6 = (float)(f6 + f1))
			        {
				        for (float f7 = 0.0F; f7 <= 1.0F; f7 = (float)(f7 + f2))
				        {
					        float d0 = entityBoundingBox.MinX + (entityBoundingBox.MaxX - entityBoundingBox.MinX) * f5;
					        float d1 = entityBoundingBox.MinY + (entityBoundingBox.MaxY - entityBoundingBox.MinY) * f6;
					        float d2 = entityBoundingBox.MinZ + (entityBoundingBox.MaxZ - entityBoundingBox.MinZ) * f7;
					        var vec32 = new Vector3(d0 + f3, d1, d2 + f4);
					        var ray = new Ray(explosionPos, (vec32 - explosionPos).normalized);
					        var hit = _rayBoxCollisionService.Raycast(true, ray, (vec32 - explosionPos).magnitude);
					        if (!hit.HasValue)
					        {
						        ++j1;
					        }
					        k1++;
				        }
			        }
		        }
		        // The first sample is always taken when this branch runs, so the divisor is at
		        // least 1.
		        return (float) j1 / (float) k1;
	        }
	        return 0f;
        }
    }
}
