/*
 * Entity component that holds a settable growing age and a child flag. It can be enabled or
 * activated, is advanced by UpdateTick, and loads from and saves to NBT.
 */
using LibNbt.Tags;
using Planet.Service.Singleplayer.Components;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.Entity.Age
{
    public interface ISingleplayerAge : IEntityComponent
    {
        bool Enabled { get; }
        int GrowingAge { get; set; }
        bool IsChild { get; }

        void LoadFromNbt(NbtCompound compound);
        void SaveToNbt(List<NbtTag> tags);
        void SetActive(bool isActive);
        void UpdateTick();
    }
}
