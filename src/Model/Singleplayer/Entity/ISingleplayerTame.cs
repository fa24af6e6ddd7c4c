/*
 * Entity component for taming. It holds the tamed flag and owning living entity, tests whether an
 * item tames, raises TameStateChanged, and persists through NBT.
 */
using Planet.Model.Map.Item;
using Planet.Service.Singleplayer.Components;
using System;
using System.Collections.Generic;
using LibNbt.Tags;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerTame : IEntityComponent
    {
        bool IsTamed { get; }
        ILivingEntity Owner { get; }

        void LoadFromNbt(NbtCompound compound);
        void SaveToNbt(List<NbtTag> tags);
        void Tame(ILivingEntity owner);

        event Action TameStateChanged;
        bool IsTamingItem(ItemStack currentItem);
    }
}
