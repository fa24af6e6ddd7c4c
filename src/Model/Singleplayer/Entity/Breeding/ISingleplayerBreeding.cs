/*
 * Entity component for breeding. It holds a settable love tick counter and hunger and love flags.
 * It decides which item stacks count as breeding food and whether another ageable entity is a
 * valid mate, and it persists its state through NBT.
 */
using Planet.Model.Map.Item;
using Planet.Service.Singleplayer.Components;
using System.Collections.Generic;
using LibNbt.Tags;

namespace Planet.Model.Singleplayer.Entity.Breeding
{
    public interface ISingleplayerBreeding : IEntityComponent
    {
        /// <summary>
        /// Кол-во тиков для любви
        /// </summary>
        short InLove { get; set; }
        bool IsHunger { get; }
        bool IsInLove { get; }

        void StartCooldown();
        bool CanMateWith(IAgeableEntity animal);
        bool Eat(ItemStack item);
        bool IsBreedingItem(ItemStack itemStack);
        void LoadFromNbt(NbtCompound compound);
        void ResetInLove();
        void SaveToNbt(List<NbtTag> tags);
        /// <summary>
        /// Enabled, SetActive and UpdateTick mirror the same members on ISingleplayerAge, so both
        /// components are driven the same way.
        /// </summary>
        bool Enabled { get; }
        void SetActive(bool isActive);
        void UpdateTick();
    }
}
