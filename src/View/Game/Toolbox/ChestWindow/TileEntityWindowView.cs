/*
 * Shared base for tile-entity windows: it routes presses on the main palette to the subclass and
 * exposes two events, one for slot moves and one for layout or selection updates. `Initialize`
 * must be called first. It stores the inventory size and waits for the background's first change,
 * which triggers the subclass's `InitializeInterface` once.
 */
using System.Collections.Generic;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Service.Localization;
using Planet.View.Factory;
using Planet.View.Game.HotbarView;
using Planet.View.Shared.ToolButton;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Game.Toolbox.ChestWindow
{
    internal abstract class TileEntityWindowView : PaletteToolboxWindowView, ITileEntityWindowView
    {
        /// <summary>
        /// Arguments are the entity, the source slot index, the item count, whether items go to the
        /// player inventory, and the target slot (-1 when none is specified).
        /// </summary>
        public event System.Action<ITileEntity, int, int, bool, int> TileEntitySlotClicked;

        public event System.Action Updated;

        protected TileEntityWindowView(
            TestableGameObject obj,
            IUIRootInheritor uiRoot,
            IHotbarView hotbarView,
            IToolButtonFactory toolButtonFactory,
            ILocalizationService localizationService)
            : base(obj, uiRoot, hotbarView, toolButtonFactory, localizationService)
        {
            Palette.ToolButtonPressed += PaletteOnToolButtonPressed;
        }

        public void Initialize(int maxInventorySize)
        {
            MaxInventorySize = maxInventorySize;
            Background.onChange += BackgroundOnChange;
        }

        public abstract void SetTileEntity(ITileEntity tileEntity);
        protected abstract void InitializeInterface();
        protected abstract void PaletteOnToolButtonPressed(IToolButton toolButton, float progress);

        /// <summary>
        /// Number of player inventory slots, set by `Initialize` and used by subclasses to size
        /// their palettes.
        /// </summary>
        protected int MaxInventorySize { get; private set; }

        protected void OnTileEntitySlotClicked(ITileEntity tileEntity, int index, int count, bool toPlayerInventory,
            int targetSlot)
        {
            // The handler is copied to a local before the null check and the call.
            System.Action<ITileEntity, int, int, bool, int> handler = TileEntitySlotClicked;
            if (handler != null)
            {
                handler(tileEntity, index, count, toPlayerInventory, targetSlot);
            }
        }

        protected void OnUpdated()
        {
            if (Updated != null)
            {
                Updated();
            }
        }

        private void BackgroundOnChange()
        {
            // Clearing `onChange` makes the layout run only on the first background change.
            Background.onChange = null;
            InitializeInterface();
        }

        public override IList<IReleasable> Release()
        {
            Palette.ToolButtonPressed -= PaletteOnToolButtonPressed;
            return base.Release();
        }
    }
}
