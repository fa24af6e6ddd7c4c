namespace Planet.Model.View.Game.Toolbox.CraftWindow
{
    using Planet.Model.Map.Item;

    /// <summary>
    /// One ingredient button of the craft window: the item and how many of it a recipe needs.
    /// </summary>
    public interface ICraftButtonViewModel
    {
        ItemStack ItemStack { get; }

        int Count { get; }

        /// <summary>
        /// Init model
        /// </summary>
        /// <param name="itemStack">Instance of <see cref="ItemStack"/></param>
        /// <param name="count">Required count of items for a craft</param>
        void InitModel(ItemStack itemStack, int count);
    }
}
