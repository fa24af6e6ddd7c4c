/*
 * Entity component with a settable burning flag and a ChangeBurning event. It can be enabled or
 * disabled and persists through NBT.
 */
using LibNbt.Tags;
using Planet.Service.Singleplayer.Components;
using System;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerBurning : IEntityComponent
    {
        event Action ChangeBurning;

        bool IsBurning { get; set; }

        void Disable();
        void Enable();
        void SaveToNbt(List<NbtTag> tag);
        void LoadFromNbt(NbtCompound tag);
    }
}
