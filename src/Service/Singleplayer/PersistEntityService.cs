/*
 * Moves singleplayer entities between NBT and the running game. LoadEntity restores an entity from
 * its tag, initializes it, registers it with the physics service and adds it to the mob count if
 * it is a mob. SaveEntities writes the entities the physics service holds for one chunk position
 * into an NBT list, skipping any entity that says it needs no saving.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LibNbt.Tags;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public class PersistEntityService : IPersistEntityService, IReleasable
    {
        [NotNull] private readonly IEntityPhysicsService _entityPhysicsService;
        /// <summary>
        /// Not readonly, because Release clears it.
        /// </summary>
        [NotNull] private IMobGeneratorService _mobGeneratorService;

        public PersistEntityService([NotNull] IEntityPhysicsService entityPhysicsService,
            [NotNull] IMobGeneratorService mobGeneratorService)
        {
            _entityPhysicsService = entityPhysicsService;
            _mobGeneratorService = mobGeneratorService;
        }

        public void LoadEntity([NotNull] ISingleplayerEntity singleplayerEntity, [NotNull] NbtCompound entityTag,
            bool isSurvival)
        {
            var singleplayerLivingEntity = singleplayerEntity as ILivingEntity;

            // The tag is read before Initialize, so the Id, Position and Rotation passed below are
            // the values loaded from it.
            singleplayerEntity.LoadEntity(entityTag);

            if (singleplayerLivingEntity != null)
            {
                // Living entities also receive the survival flag; other entities use the overload
                // without it.
                singleplayerLivingEntity.Initialize(singleplayerLivingEntity.Id, singleplayerLivingEntity.Position,
                    singleplayerLivingEntity.Rotation.y, singleplayerLivingEntity.EntityType.ToPType(), isSurvival);
            }
            else
            {
                singleplayerEntity.Initialize(singleplayerEntity.Id, singleplayerEntity.Position,
                    singleplayerEntity.Rotation.y, singleplayerEntity.EntityType.ToPType());
            }

            _entityPhysicsService.AddEntity(singleplayerEntity);

            var mob = singleplayerEntity as IMob;
            if (mob != null)
            {
                // Each loaded mob raises the count for its creature type by one.
                _mobGeneratorService.IncrementMobsCount(mob.CreatureType);
            }
        }

        public void SaveEntities([NotNull] Vector2i position, [NotNull] List<NbtTag> entitiesList)
        {
            // A position with no physics entry leaves entitiesList unchanged.
            if (!_entityPhysicsService.EntityChunkList.ContainsKey(position))
            {
                return;
            }

            var list = _entityPhysicsService.EntityChunkList[position];

            for (var i = 0; i < list.Count; i++)
            {
                var singleplayerEntity = list[i];

                if (singleplayerEntity.NeedToBeSave())
                {
                    // Each saved entity gets its own new compound, which is appended to the list
                    // supplied by the caller.
                    var nbtCompound = new NbtCompound();
                    singleplayerEntity.WriteEntity(nbtCompound);
                    entitiesList.Add(nbtCompound);
                }
            }
        }

        public IList<IReleasable> Release()
        {
            _mobGeneratorService = null;

            // Returns null, meaning there are no further objects to release.
            return null;
        }
    }
}
