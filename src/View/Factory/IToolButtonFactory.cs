/*
 * Builds tool buttons of any IToolButton type, either from an inventory slot or from a name and
 * index, and updates an existing button from a slot.
 */
using Planet.Model.Inventory;
using Planet.View.Shared.ToolButton;
using Uniject;

namespace Planet.View.Factory
{
    public interface IToolButtonFactory
    {
        /// <summary>
        /// count is a byte, so it ranges from 0 to 255.
        /// </summary>
        T CreateToolButton<T>(
            ITransform parent,
            string name,
            InventorySlot inventorySlot,
            UIScrollView uiScrollView = null,
            byte count = 0,
            float alpha = 1,
            bool processingPressedEvent = false
        ) where T : IToolButton;
        /// <summary>
        /// With only a parent, or a parent and a name, this overload is chosen because the other
        /// one requires an InventorySlot; named calls must spell the flag processedPressedEvent
        /// here.
        /// </summary>
        T CreateToolButton<T>(
            ITransform parent,
            string name = "ToolButton",
            int index = 0,
            bool processedPressedEvent = false
        ) where T : IToolButton;

        void UpdateToolButton(
            IToolButton toolButton,
            string name,
            InventorySlot inventorySlot,
            float alpha = 1,
            bool processedPressedEvent = false
        );
    }
}
