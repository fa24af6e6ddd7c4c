/*
 * The base definition shared by every item type. Set methods return this, so registration can
 * chain calls for key name, texture name, category, fuel time, palette and validity flags. Virtual
 * members supply defaults that subclasses override: Use does nothing, block strength is 1, nothing
 * is harvested, there is one subitem, and hand and dropped rendering use fixed transforms.
 * RegisterTexture reads TextureName from the atlas and UpdateLocalization reads KeyName from the
 * "Items" sheet, so each needs its Set call first. Equality and hashing use Id alone.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Map;
using Planet.Tools.Map;

using UnityEngine;

namespace Planet.Model.Map.Item
{
    public class Item
    {
        /// <summary>
        /// Ids of the items worn on the head that are not ItemArmor.
        /// </summary>
        public enum ItemType : short
        {
            /// <summary>
            /// Values come from BlockFactory constants, so these ids stay aligned with the block
            /// factory's ids.
            /// </summary>
            HeadCarved = Block.BlockFactory.PumpkinId,
            BlockHead = Block.BlockFactory.HeadItemId
        }

        /// <summary>
        /// Stays a default Rect until RegisterTexture sets it; GetFace returns it for any metadata.
        /// </summary>
        private Rect _texture;
        /// <summary>
        /// IsIngredient returns this for every metadata unless a subclass overrides it;
        /// SetPotionIngredient sets it.
        /// </summary>
        protected bool IsPotionIngredient;
        protected string KeyName;

        protected Item(short id)
        {
            Id = id;
            IsBlock = false;
            // Defaults are stacks of 64, no durability and not a block; subclass constructors
            // override these.
            MaxStackSize = 64;
            MaxDurability = 0;
        }

        public string TextureName { get; private set; }

        public short Id { get; protected set; }

        public byte MaxStackSize { get; protected set; }

        public short MaxDurability { get; protected set; }

        public bool IsBlock { get; protected set; }

        public string Name { get; protected set; }

        /// <summary>
        /// True only for two or more subitems, so the default count of 1 makes it false.
        /// </summary>
        public bool HasSubtypes
        {
            get
            {
                return SubItemsCount > 1;
            }
        }

        public bool DontAddToPalette { get; private set; }

        public bool IsValid { get; private set; }

        public virtual BlockType BlockType
        {
            get
            {
                return BlockType.Flat;
            }
        }

        public int FuelTime { get; private set; }

        /// <summary>
        /// The private setter means only SetItemCategory changes the stored value, and a subclass
        /// that overrides the getter, such as the Seeds category, ignores it.
        /// </summary>
        public virtual ItemCategory ItemCategory { get; private set; }

        public Item SetFuelTime(int fuelTime)
        {
            FuelTime = fuelTime;
            return this;
        }

        public virtual bool IsValidMetadata(short metadata)
        {
            return true;
        }

        public Item SetKeyName(string name)
        {
            KeyName = name;
            return this;
        }

        public Item SetTextureName(string textureName)
        {
            TextureName = textureName;
            return this;
        }

        public Item SetItemCategory(ItemCategory itemCategory)
        {
            ItemCategory = itemCategory;
            return this;
        }

        public virtual string GetName(short metadata = 0)
        {
            return Name;
        }

        public Item SetDontAddToPalette(bool value = true)
        {
            DontAddToPalette = value;
            return this;
        }

        public Item SetValidState(bool isValid)
        {
            IsValid = isValid;
            return this;
        }

        public Item SetNoRepair()
        {
            return this;
        }

        /// <summary>
        /// Defaults to the item's own id; seed items return the block id they were given.
        /// </summary>
        public virtual short BlockId
        {
            get { return Id; }
        }

        public virtual bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            // Returning false reports that the item did nothing with the click.
            return false;
        }

        public virtual float GetStrengthVsBlock(Block.Block block)
        {
            return 1f;
        }

        public bool IsDamageable
        {
            get
            {
                // An item with subtypes is never damageable even when MaxDurability is set,
                // because its ItemDamage then carries the subtype, as ItemStairs uses it.
                return MaxDurability > 0 && !HasSubtypes;
            }
        }

        public virtual int GetItemEnchantability()
        {
            return 0;
        }

        public virtual bool OnBlockDestroyed(IMap map, ItemStack itemStack, byte id)
        {
            return false;
        }

        public virtual bool HitEntity(ItemStack itemStack)
        {
            return false;
        }

        public virtual Rect GetFace(short metadata = 0)
        {
            return _texture;
        }

        public virtual bool IsIngredient(int metadata)
        {
            return IsPotionIngredient;
        }


        public virtual void RegisterTexture(IAtlasResources atlasResources)
        {
            // TextureName must be set through SetTextureName first; otherwise null is passed to
            // the atlas.
            _texture = atlasResources.GetBlockTextureRect(TextureName);
        }

        public virtual Rect GetPreviewFace(CubeFace cubeFace, short metaData = 0)
        {
            // Ignores the cube face and returns the same rect as GetFace.
            return GetFace(metaData);
        }

        public virtual int GetDamageVsEntity()
        {
            return 1;
        }

        public virtual int SubItemsCount
        {
            get
            {
                return 1;
            }
        }


        public virtual Vector3 HandViewItemCorrectionPosition
        {
            get
            {
                return new Vector3(0.4f, 0.4f, -0.5f);
            }
        }

        public virtual Vector3 HandViewItemCorrectionRotate
        {
            get
            {
                return new Vector3(0f, 20f, 50f);
            }
        }

        public virtual Vector3 HandViewItemCorrectionScale
        {
            get
            {
                return Vector3.one;
            }
        }

        
        public virtual Vector3 DroppableItemOffset
        {
            get
            {
                return new Vector3(0f, 0.9f, 0f);
            }
        }

        public virtual Vector3 DroppableItemCorrectionRotate
        {
            get
            {
                return Vector3.zero;
            }
        }

        public virtual Vector3 DroppableItemScale
        {
            get
            {
                return new Vector3(0.5f, 0.5f, 0.5f);
            }
        }

        public virtual IMeshData BuildTool(IItemBuilder itemBuilder, short metaData = 0, int rgb = 0)
        {
            // Passes this item, the metadata and the color to the builder.
            return itemBuilder.BuildItem(this, metaData, rgb);
        }

        public virtual bool CanHarvestBlock(Block.Block block)
        {
            return false;
        }

        public virtual bool IsWater()
        {
            // Returns true only for ids 8 and 9.
            return Id == 8 || Id == 9;
        }

        public Item SetPotionIngredient(bool isIngredient = true)
        {
            IsPotionIngredient = isIngredient;
            return this;
        }

        public virtual void UpdateLocalization()
        {
            // KeyName must be set through SetKeyName before this runs; otherwise the lookup
            // receives a null key.
            Name = LangResources.Get(KeyName, "Items");
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Null or any non-Item object is unequal. Two items with the same Id are equal even if
            // their types differ.
            var item = obj as Item;
            if (item == null)
            {
                return false;
            }

            return Id == item.Id;
        }

        public override int GetHashCode()
        {
            // Hashes only Id, which keeps it consistent with Equals.
            return Id.GetHashCode();
        }

        public virtual Color GetColor(short metadata)
        {
            return Color.white;
        }

        public virtual int ConvertColor(int rgb)
        {
            // By default the color is returned unchanged.
            return rgb;
        }
        
        public virtual bool IsTransparency
        {
            get
            {
                return false;
            }
        }
    }
}
