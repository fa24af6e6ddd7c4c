/*
 * Creates tool buttons by resolving a fresh instance of the requested type from the Ninject kernel
 * and initializing it with a parent, name, inventory slot and display options. A second overload
 * builds the slot from a plain index, and existing buttons can be refreshed in place through
 * UpdateToolButton instead of being recreated.
 */
namespace Planet.View.Factory
{
    using Model.Inventory;
	using Ninject;
    using Shared.ToolButton;
    using Uniject;

    public class ToolButtonFactory : IToolButtonFactory
    {
        private readonly IKernel _kernel;

        public ToolButtonFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public T CreateToolButton<T>(ITransform parent, string name, InventorySlot inventorySlot,
            UIScrollView uiScrollView = null, byte count = 0, float alpha = 1, bool processingPressedEvent = false) where T : IToolButton
        {
            var toolButton = _kernel.Get<T>();
            toolButton.Initialize(parent, name, inventorySlot, alpha, uiScrollView, processingPressedEvent);
            return toolButton;
        }

        /// <summary>
        /// Wraps the index in a new InventorySlot and delegates, which leaves alpha at 1 and passes
        /// no scroll view.
        /// </summary>
        public T CreateToolButton<T>(ITransform parent, string name = "ToolButton", int index = 0, bool processingPressedEvent = false) where T : IToolButton
        {
            return CreateToolButton<T>(parent, name, new InventorySlot(index), processingPressedEvent: processingPressedEvent);
        }

        public void UpdateToolButton(IToolButton toolButton, string name, InventorySlot inventorySlot, float alpha = 1, bool processingPressedEvent = false)
        {
            toolButton.Update(name, inventorySlot, alpha, processingPressedEvent);
        }
    }
}
