/*
 * Builds protobuf network messages for block entities, map entities, item stacks, splash events
 * and player status from game objects. The Create methods return new messages. The Specify
 * extension methods then fill optional parts of an existing message in place, so a caller creates
 * an event first and then chains the Specify calls it needs. Several Specify methods read the
 * current tick from IToolsService.TimeController and turn elapsed or remaining counters into
 * absolute start and end ticks. The mob inventory helpers append to entity.inventory, which exists
 * only when the event was created with initializeInventory set.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;
using Random = System.Random;

public static class EventServiceFactory
{
    /// <summary>
    /// Packs the block position into block_index with TDLBlockParser.PackPos and copies the chunk X
    /// and Z, so both values together locate the block entity.
    /// </summary>
    public static pBlockEntity CreateBlockEntityUpdatedEvent(pBlockEntityType type, Vector3i position, Vector2i chunkPosition)
    {
        var pBlockEntity = new pBlockEntity
        {
            block_index = TDLBlockParser.PackPos(position),
            chunk_position = new pChunkPosition
            {
                x = chunkPosition.X,
                z = chunkPosition.Z
            },
            type = type
        };

        return pBlockEntity;
    }

    /// <summary>
    /// A null input and a stack flagged NeedToRemove both yield an all-zero stack. The conditional
    /// operator skips reading Item when NeedToRemove is true, so Item is never touched on a stack
    /// marked for removal.
    /// </summary>
    public static pItemStack CreatePItemStack(ItemStack itemStack)
    {
        if(itemStack != null)
        {
            return new pItemStack
            {
                item = new pItem
                {
                    type = itemStack.NeedToRemove ? 0 : itemStack.Item.Id,
                    metadata = itemStack.NeedToRemove ? 0 : itemStack.ItemDamage,
                    rgb = itemStack.NeedToRemove ? 0 : itemStack.RGB
                },
                size = itemStack.NeedToRemove ? 0 : itemStack.StackSize
            };
        }
        return new pItemStack
        {
            item = new pItem
            {
                type = 0,
                metadata = 0,
                rgb = 0
            },
            size = 0
        };
    }


    /// <summary>
    /// With all defaults this gives the same all-zero stack as the null case of the other overload.
    /// </summary>
    public static pItemStack CreatePItemStack(int id = 0, int metadata = 0, int size = 0, int rgb = 0)
    {
        return new pItemStack
        {
            item = new pItem
            {
                type = id,
                metadata = metadata,
                rgb = rgb
            },
            size = size
        };
    }

    /// <summary>
    /// Only this overload can attach an empty pInventory; the Specify...Inventory helpers below add
    /// to that list and need it to exist.
    /// </summary>
    public static pMapEntityUpdatedEvent CreateMapEntityUpdatedEvent
        (long id, pMapEntityType type, pMapPosition position, bool initializeInventory = false)
    {
        pMapEntityUpdatedEvent mapEntityUpdatedEvent = new pMapEntityUpdatedEvent
        {
            entity = new pMapEntity
            {
                entity_id = id,
                type = type,
                position = position
            }
        };

        if(initializeInventory)
        {
            mapEntityUpdatedEvent.entity.inventory = new pInventory();
        }

        return mapEntityUpdatedEvent;
    }

    public static pMapEntityUpdatedEvent CreateMapEntityUpdatedEvent
        (long id, pMapEntityType type, Vector2i chunkPosition,
        Vector3 localPosition, float yaw = 0.0F, float pitch = 0.0F, bool initializeInventory = false)
    {
        // Pitch and yaw are scaled by 40.76433 and truncated toward zero by the int cast, so a yaw
        // of 1.0 becomes 40; unlike SpecifyProjectileEntity, the angles are not reduced by a
        // modulo first.
        pMapPosition position = new pMapPosition
        {
            chunk_position = new pChunkPosition
            {
                x = chunkPosition.X,
                z = chunkPosition.Z
            },
            pitch = (int)(pitch * 40.76433f),
            yaw = (int)(yaw * 40.76433f),
            x = localPosition.x,
            y = localPosition.y,
            z = localPosition.z
        };

        return CreateMapEntityUpdatedEvent(id, type, position, initializeInventory);
    }

    public static pPlayer CreatePlayerInfo()
    {
        return new pPlayer();
    }

    /// <summary>
    /// Only position and potion metadata are set, so pitch and yaw keep their defaults.
    /// </summary>
    public static pSplashEvent CreateSplashEvent(int metadata, Vector2i chunkPosition, Vector3 localPosition)
    {
        var position = new pMapPosition
        {
            chunk_position = new pChunkPosition
            {
                x = chunkPosition.X,
                z = chunkPosition.Z
            },
            x = localPosition.x,
            y = localPosition.y,
            z = localPosition.z
        };

        return new pSplashEvent
        {
            position = position,
            potion_metadata = metadata
        };
    }



    public static void SpecifyAnimation(this pMapEntityUpdatedEvent @event, pMobAnimation mobAnimation)
    {
        @event.entity.mob_animation = mobAnimation;
    }

    /// <summary>
    /// Turns the elapsed BrewingProgress into absolute ticks: progress 50 at tick 1000 gives start
    /// 950 and end 1150, so end always lies 200 ticks after start. Zero or negative progress counts
    /// as idle, and both times are zeroed.
    /// </summary>
    public static void SpecifyBrewingProcess
        (this pBlockEntity blockEntity, ISingleplayerBrewingStandTileEntity entity, IToolsService toolsService)
    {
        var brewingProcess = new pProcess
        {
            is_active = entity.BrewingProgress > 0
        };
        if(brewingProcess.is_active)
        {
            brewingProcess.start_time = toolsService.TimeController.Ticks - entity.BrewingProgress;
            brewingProcess.end_time = brewingProcess.start_time + 200L;
        }
        else
        {
            brewingProcess.start_time = 0;
            brewingProcess.end_time = 0;
        }


        blockEntity.brewing_stand = new pBrewingStand
        {
            fuelLevel = entity.BrewingFuelLevel,
            brewing_process = brewingProcess
        };
    }

    public static void SpecifyBurning(this pMapEntityUpdatedEvent @event, bool isBurning)
    {
        @event.entity.is_burning = isBurning;
    }

    public static void SpecifyCreeperCharge(this pMapEntityUpdatedEvent @event, bool isCharged)
    {
        @event.entity.is_charged = isCharged;
    }

    /// <summary>
    /// Both processes get times even when inactive, unlike the brewing stand. Fuel at tick 1000
    /// with CurrentItemBurnTime 1600 and FurnaceBurnTime 400 gives start 1000 - 1600 + 400 = -200
    /// and end 1400, a span equal to CurrentItemBurnTime. Cooking uses a 200-tick span: cook time
    /// 50 at tick 1000 gives 950 to 1150.
    /// </summary>
    public static void SpecifyFurnaceProcess(this pBlockEntity blockEntity,
        ISingleplayerFurnaceTileEntity entity, IToolsService toolsService)
    {
        pProcess fuel = new pProcess
        {
            is_active = entity.FurnaceBurnTime > 0,
            start_time = toolsService.TimeController.Ticks - entity.CurrentItemBurnTime + entity.FurnaceBurnTime,
            end_time = toolsService.TimeController.Ticks + entity.FurnaceBurnTime
        };
        pProcess result = new pProcess
        {
            is_active = entity.FurnaceCookTime > 0,
            start_time = toolsService.TimeController.Ticks - entity.FurnaceCookTime,
            end_time = toolsService.TimeController.Ticks - entity.FurnaceCookTime + 200L
        };

        blockEntity.furnace = new pFurnace
        {
            fuel_burning_process = fuel,
            item_burning_process = result
        };
    }

    public static void SpecifyHunger(this pMapEntityUpdatedEvent @event, bool isHungry)
    {
        @event.entity.is_hungry = isHungry;
    }

    public static void SpecifyIsInLove(this pMapEntityUpdatedEvent @event, bool isInLove)
    {
        @event.entity.is_in_love = isInLove;

    }

    /// <summary>
    /// Writes nothing when there is no owner. With an owner it also overwrites color with the mob's
    /// SkinId, the same field SpecifySkin sets, so whichever runs last wins. The cast requires the
    /// tameable entity to implement IMob, or it throws InvalidCastException.
    /// </summary>
    public static void SpecifyTameOwner(this pMapEntityUpdatedEvent @event, ITameableEntity tameableEntity)
    {
        if(tameableEntity.Tame.Owner != null)
        {
            @event.entity.owner_id = tameableEntity.Tame.Owner.Id;
            @event.entity.color = (int)((IMob)tameableEntity).SkinId;
        }
    }

    /// <summary>
    /// Adds one entry per slot in slot order, and null slots become zero stacks. The list length
    /// therefore matches Inventory.Length and slot indexes line up.
    /// </summary>
    public static void SpecifyInventory(this pBlockEntity blockEntity, ISingleplayerTileEntityInventory entity)
    {
        var inventory = new pInventory();
        for(int i = 0; i < entity.Inventory.Length; i++)
        {
            inventory.item_stacks.Add(CreatePItemStack(entity.Inventory[i]));
        }

        blockEntity.inventory = inventory;
    }

    /// <summary>
    /// Stores the given message as is; the overload below converts a game ItemStack first.
    /// </summary>
    public static void SpecifyItemStack(this pMapEntityUpdatedEvent @event, pItemStack itemStack)
    {
        @event.entity.item_entity = new pItemEntity
        {
            item_stack = itemStack
        };
    }

    public static void SpecifyItemStack(this pMapEntityUpdatedEvent @event, ItemStack itemStack)
    {
        @event.entity.item_entity = new pItemEntity
        {
            item_stack = CreatePItemStack(itemStack)
        };
    }

    /// <summary>
    /// Random is aliased to System.Random in this file, so Unity's generator is named in full. Its
    /// int Range excludes the upper bound, so strikes_count is 1 to 4.
    /// </summary>
    public static void SpecifyLightning(this pMapEntityUpdatedEvent @event)
    {

        @event.entity.lightning = new pLightning
        {
            strikes_count = UnityEngine.Random.Range(1, 5),
            ttl = 5
        };
    }

    /// <summary>
    /// Sets maturity only for IMob and the birth and maturity ticks only for IAgeableEntity; other
    /// entities leave these fields untouched. At tick 100000 with GrowingAge 4000, born_at is
    /// 100000 - (24000 - 4000) = 80000 and mature_at is 104000, so the two always lie 24000 ticks
    /// apart.
    /// </summary>
    public static void SpecifyMaturity(this pMapEntityUpdatedEvent @event,
        ILivingEntity entity, IToolsService toolsService)
    {
        if(entity is IMob)
        {
            @event.entity.maturity = ((IMob)entity).Maturity;
        }

        if(entity is IAgeableEntity)
        {
            @event.entity.born_at = toolsService.TimeController.Ticks - (24000 - ((IAgeableEntity)entity).Age.GrowingAge);
            @event.entity.mature_at = toolsService.TimeController.Ticks + ((IAgeableEntity)entity).Age.GrowingAge;
        }
    }

    /// <summary>
    /// Appends five stacks, the first filled and the rest empty, which matches the slot count of
    /// SpecifyEmptyMobInventory. entity.inventory must already exist, as
    /// CreateMapEntityUpdatedEvent sets it with initializeInventory. A second call appends five
    /// more.
    /// </summary>
    public static void SpecifySkeletonInventory(this pMapEntityUpdatedEvent @event)
    {
        @event.entity.inventory.item_stacks
            .AddRange(new List<pItemStack>
            {
                new pItemStack //left hand
                {
                    item = new pItem
                    {
                        metadata = 0,
                        type = 261
                    },
                    size = 1
                },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() }

            });
    }

    /// <summary>
    /// Same five-slot layout as the skeleton helper, with a different item id in the first slot.
    /// </summary>
    public static void SpecifyZombiePigmanInventory(this pMapEntityUpdatedEvent @event)
    {
        @event.entity.inventory.item_stacks
            .AddRange(new List<pItemStack>
            {
                new pItemStack //left hand
                {
                    item = new pItem
                    {
                        metadata = 0,
                        type = 283
                    },
                    size = 1
                },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() }

            });
    }

    /// <summary>
    /// Gives mobs without gear the same five slots as the two helpers above.
    /// </summary>
    public static void SpecifyEmptyMobInventory(this pMapEntityUpdatedEvent @event)
    {
        @event.entity.inventory.item_stacks
            .AddRange(new List<pItemStack>
            {
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() },
                new pItemStack { item = new pItem() }
            });
    }

    public static void SpecifyProjectileEntity(this pMapEntityUpdatedEvent @event,
        ISingleplayerProjectileEntity entity)
    {
        // Converts the world position to chunk-local coordinates, which are paired with the
        // entity's ChunkPosition below.
        Vector3 localPosition = Chunk.ToLocalPosition(entity.Position);
        // The remainder by 6.283186 is taken before scaling, and C# % keeps the sign of the
        // dividend. A rotation of 7.0 becomes about 0.717, then 29 after scaling and truncation.
        int pitch = (int)(40.76433f *
                          (((IEntity)entity).GetCurrentRotationX() % 6.283186f));
        int yaw = (int)(40.76433f *
                        (((IEntity)entity).GetCurrentRotationY() % 6.283186f));

        pVector velocity = new pVector
        {
            x = entity.MovingProjectileEntityComponent.CurrentVelocity.x,
            y = entity.MovingProjectileEntityComponent.CurrentVelocity.y,
            z = entity.MovingProjectileEntityComponent.CurrentVelocity.z
        };

        pMapPosition position = new pMapPosition
        {
            chunk_position = new pChunkPosition
            {
                x = entity.ChunkPosition.X,
                z = entity.ChunkPosition.Z
            },
            x = localPosition.x,
            y = localPosition.y,
            z = localPosition.z,
            pitch = pitch,
            yaw = yaw
        };

        @event.entity.projectile_entity = new pProjectileEntity
        {
            initial_position = position,
            initial_velocity = velocity,
            shooter_id = entity.SourceEntityId,
            is_stuck = entity.MovingProjectileEntityComponent.IsStuck,
            is_fast = entity.MovingProjectileEntityComponent.IsFast,
            ticks_since_shot = entity.MovingProjectileEntityComponent.TicksSinceShot
        };
    }

    public static void SpecifySheared(this pMapEntityUpdatedEvent @event, bool isSheared)
    {
        @event.entity.is_sheared = isSheared;
    }

    public static void SpecifySkin(this pMapEntityUpdatedEvent @event, int skinId)
    {
        @event.entity.color = skinId;
    }

    /// <summary>
    /// Unlike the other Specify methods, this sets a field on the event itself rather than on its
    /// entity.
    /// </summary>
    public static void SpecifySourceEntityId(this pMapEntityUpdatedEvent @event, long sourceEntityId)
    {
        @event.source_entity_id = sourceEntityId;
    }

    /// <summary>
    /// Creates the container on first use. Each call appends, so the same effect type added twice
    /// is sent twice.
    /// </summary>
    public static void SpecifyStatusEffect(this pPlayer info, pStatusEffectType type, int level, int ticksLeft)
    {
        if(info.status_effects == null)
        {
            info.status_effects = new pStatusEffects();
        }
        info.status_effects.status_effects.Add(new pStatusEffect
        {
            type = type,
            level = level,
            ticks_left = ticksLeft
        });
    }

    /// <summary>
    /// Only ensures the container exists and adds no effect.
    /// </summary>
    public static void SpecifyStatusEffect(this pPlayer info)
    {
        if(info.status_effects == null)
        {
            info.status_effects = new pStatusEffects();
        }
    }

    /// <summary>
    /// Appends the caller's message instance as is.
    /// </summary>
    public static void SpecifyStatusEffect(this pPlayer info, pStatusEffect effect)
    {
        if(info.status_effects == null)
        {
            info.status_effects = new pStatusEffects();
        }
        info.status_effects.status_effects.Add(effect);
    }


}
