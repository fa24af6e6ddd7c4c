/*
 * Holds the item stack and count shown on a craft button; InitModel sets both together, and they
 * stay until the next call.
 */
using Planet.Model.Map.Item;

namespace Planet.Model.View.Game.Toolbox.CraftWindow
{
    internal class CraftButtonViewModel : ICraftButtonViewModel
    {
        public int Count { get; private set; }

        public ItemStack ItemStack { get; private set; }

        public void InitModel(ItemStack itemStack, int count)
        {
            Count = count;
            ItemStack = itemStack;
        }
    }
}
