using System;
using System.Collections.Generic;
using System.Reflection;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Item.Data;
using Planet.Service.Localization;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// Every item: one for each block of the block set, of the item class that places that kind
    /// of block and kept off the palette when the block is, then every item the item factory
    /// makes. All of them are valid and get their textures when the set is made, and their names
    /// then and whenever the language changes.
    /// </summary>
    public class ItemSet : IItemSet
    {
        private readonly Dictionary<int, Item> _items = new Dictionary<int, Item>();

        public ItemSet(IItemFactory itemFactory, IBlockSet blockSet, IAtlasResources atlasResources, ILocalizationService localizationService)
        {
            for (var id = 0; id < blockSet.BlocksCount; id++)
            {
                if (!blockSet.IsPresent(id))
                {
                    continue;
                }

                var block = blockSet[id];
                // A block item burns in a furnace as long as its block does.
                var item = CreateItemBlock(block, blockSet).SetFuelTime(block.FuelTime);
                if (block.DontAddToPalette)
                {
                    item.SetDontAddToPalette();
                }

                Add(item);

                // The head is carried as an item of its own id that places the head block.
                if (block is HeadBlock)
                {
                    Add(new ItemHead(BlockFactory.HeadItemId, blockSet));
                }
            }

            // Every method of the factory makes one item.
            foreach (MethodInfo method in typeof(IItemFactory).GetMethods())
            {
                if (method.GetParameters().Length == 0 && typeof(Item).IsAssignableFrom(method.ReturnType))
                {
                    Add((Item) method.Invoke(itemFactory, null));
                }
            }

            Items = new Item[_items.Count];
            _items.Values.CopyTo(Items, 0);

            ItemsByCategories = new Dictionary<ItemCategory, List<int>>();
            foreach (ItemCategory category in Enum.GetValues(typeof(ItemCategory)))
            {
                ItemsByCategories[category] = new List<int>();
            }

            foreach (var item in Items)
            {
                item.SetValidState(true);
                // A block item with no texture name of its own shows its block's faces.
                if (item.TextureName != null || !(item is ItemBlock))
                {
                    item.RegisterTexture(atlasResources);
                }
                ItemsByCategories[item.ItemCategory].Add(item.Id);
            }

            UpdateLocalization();
            localizationService.LocalizationChanged += UpdateLocalization;
        }

        public Item this[int id]
        {
            get
            {
                Item item;
                return _items.TryGetValue(id, out item) ? item : null;
            }
        }

        public Item this[string name]
        {
            get
            {
                foreach (var item in Items)
                {
                    if (item.GetName() == name)
                    {
                        return item;
                    }
                }

                return null;
            }
        }

        public Item[] Items { get; private set; }

        public Dictionary<ItemCategory, List<int>> ItemsByCategories { get; private set; }

        private void Add(Item item)
        {
            _items[item.Id] = item;
        }

        private void UpdateLocalization()
        {
            foreach (var item in Items)
            {
                item.UpdateLocalization();
            }
        }

        /// <summary>
        /// Double slabs are slabs too, so they are tested first.
        /// </summary>
        private static Item CreateItemBlock(Block.Block block, IBlockSet blockSet)
        {
            var id = block.Id;

            if (block is DoubleStoneSlabBlock || block is DoubleWoodSlabBlock || block is DoubleRedSandstoneSlabBlock)
                return new ItemBlock(id, blockSet);
            if (block is StoneSlabBlock)
                return new ItemSlab(id, BlockFactory.DoubleSlabId, blockSet);
            if (block is WoodSlabBlock)
                return new ItemSlab(id, BlockFactory.DoubleWoodSlabId, blockSet);
            if (block is RedSandstoneSlabBlock)
                return new ItemSlab(id, BlockFactory.DoubleRedSandstoneSlabId, blockSet);
            if (block is StairsBlock)
                return new ItemStairs(id, blockSet);
            if (block is FenceBlock)
                return new ItemFence(id, blockSet);
            if (block is FenceGateBlock)
                return new ItemFenceGate(id, blockSet);
            if (block is CobbleStoneWallBlock)
                return new ItemCobbleStoneWall(id, blockSet);
            if (block is TrapDoorBlock)
                return new ItemTrapDoor(id, blockSet);
            if (block is LilyPadBlock)
                return new ItemLilyPad(id, blockSet);
            if (block is GlassBlock)
                return new GlassItemBlock(id, blockSet);
            if (block is ColoredBlock || block is ColoredCrossPaneBlock)
                return new ColoredItemBlock(id, blockSet, block.IsTransparent, block.IsCube);
            return new ItemBlock(id, blockSet);
        }
    }
}
