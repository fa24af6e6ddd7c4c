/*
 * Entity component that tracks oxygen. Initialize binds it to its owning living entity with a
 * starting level. AtAir and AtWater mark which medium the entity is in, and UpdateTick takes the
 * block position. Events report air level, breath state and health changes, and state can be reset
 * or persisted through NBT.
 */
using Planet.Service.Singleplayer.Components;
using Planet.Tools.Map;
using System;
using LibNbt.Tags;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerBreath : IEntityComponent
    {
        event Action<int> ChangeAirLevel;
        event Action<bool> ChangeBreathState;
        event Action<int> ChangeHealth;

        bool IsUnderwater { get; }
        int OxygenPoints { get; }

        void AtAir();
        void AtWater();
        void Initialize(ILivingEntity owner, int level);
        void LoadFromNbt(NbtCompound compound);
        void Reset();
        void SaveToNbt(List<NbtTag> tags);
        void SetDrownImmunity(bool isImmunity);
        void UpdateTick(Vector3i position);
    }
}
