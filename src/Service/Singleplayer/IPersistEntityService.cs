/*
 * Declares entity persistence. SaveEntities has the same parameter types as
 * INbtFileService.EntitySaving, and LoadEntity fills an entity from an NbtCompound using a
 * survival flag.
 */
using Planet.Model.Singleplayer.Entity;
using LibNbt.Tags;
using Uniject.Interface;
using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer
{
    public interface IPersistEntityService: IReleasable
    {
        void SaveEntities(Vector2i position, List<NbtTag> entitiesList);

        void LoadEntity(ISingleplayerEntity singleplayerEntity, NbtCompound entityTag, bool isSurvival);
    }
}
