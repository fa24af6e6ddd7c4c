/*
 * Status effect contract with enable and initialized flags and a protocol snapshot from
 * GetStatusEffect. It also binds to a living entity, resets, activates, and persists through NBT.
 */
using protocol;
using Uniject.Interface;
using Planet.Model.Singleplayer.Entity;
using System.Collections.Generic;
using LibNbt.Tags;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public interface IStatusEffect : IReleasable
    {
        bool Enable { get; }
        bool IsInit { get; }

        pStatusEffect GetStatusEffect();

        /// <summary>
        /// Поэтапная инициализация сложных эффектов
        /// </summary>
        void Initialize(ILivingEntity entity);

        void Reset();
        void LoadFromNBT(NbtCompound compound);
        void SaveToNBT(List<NbtTag> nbtList);
        void SetActive(bool isActive);
    }
}
