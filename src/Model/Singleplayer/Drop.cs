/*
 * Describes one possible item drop: the item key, a chance value, and the minimum and maximum
 * stack size. The shorter constructors set the minimum to 1, and the single-argument form also
 * fixes the maximum at 1.
 */
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer
{
    public struct Drop
    {
        public ItemKey ItemKey;
        public float Chance;
        public int MinStackSize;
        public int MaxStackSize;

        public Drop(ItemKey itemKey, float chance, int minStackSize, int maxStackSize)
        {
            ItemKey = itemKey;
            Chance = chance;
            MinStackSize = minStackSize;
            MaxStackSize = maxStackSize;
        }

        public Drop(ItemKey itemKey, float chance, int maxStackSize)
        {
            ItemKey = itemKey;
            Chance = chance;
            MinStackSize = 1;
            MaxStackSize = maxStackSize;
        }

        public Drop(ItemKey itemKey)
        {
            ItemKey = itemKey;
            Chance = 3;
            MinStackSize = 1;
            MaxStackSize = 1;
        }
    }
}
