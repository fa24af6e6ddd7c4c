/*
 * Builds the map model's items: each Create method constructs one concrete item subtype from fixed
 * literal arguments, then runs a chain of setters and returns the result cast back to that
 * subtype. The setters cover localized key name, the don't-add-to-palette flag, texture name, item
 * category, fuel time and the potion-ingredient flag. The only state the factory holds is the
 * audio controller captured at construction, and only the water bucket receives it. Each call
 * allocates a new object, so no two calls share an instance. The methods do not depend on each
 * other and can be called in any order.
 */
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Model.Map.Item.Data;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// Implements IItemFactory by hard-coding every item's constructor values and setter chain, so
    /// adding an item means adding a method with its own literals. The chain's static type is Item,
    /// so a cast to a type the constructed object is not still compiles and only throws
    /// InvalidCastException when the method runs. Keep the new expression and the cast compatible
    /// when copying an entry. No two methods here pass the same first constructor argument.
    /// </summary>
    internal class ItemFactory : IItemFactory
    {
        /// <summary>
        /// Held only to be passed into the water bucket in CreateBucketWater. No other method reads
        /// it, and nothing in this class checks it for null.
        /// </summary>
        private readonly IAudioController _audioController;

        /// <summary>
        /// Takes the factory's single dependency. Every other input to the items is a literal
        /// inside the Create methods, so a given method builds identically configured items on
        /// every call.
        /// </summary>
        public ItemFactory(IAudioController audioController)
        {
            _audioController = audioController;
        }

        /// <summary>
        /// Shears get a category but no fuel time and no potion-ingredient flag. Like most entries
        /// here, they set the don't-add-to-palette flag to true.
        /// </summary>
        public ItemShears CreateShears()
        {
            // The chained setters return Item; the cast gives back the concrete type, as in every
            // typed method below.
            return (ItemShears) new ItemShears(359)
                .SetKeyName(LangResources.Items.Shears)
                .SetDontAddToPalette(true)
                .SetTextureName("shears")
                .SetItemCategory(ItemCategory.Shears);
        }

        /// <summary>
        /// Bow and arrow both pass ToolMaterial.Wood and share ItemCategory.BowAndArrows, so
        /// anything that groups by category treats them as one group.
        /// </summary>
        public ItemBow CreateBow()
        {
            return (ItemBow) new ItemBow(261, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.Bow)
                .SetDontAddToPalette(true)
                .SetTextureName("bow")
                .SetItemCategory(ItemCategory.BowAndArrows);
        }

        /// <summary>
        /// The only tool-style constructor here that takes an extra numeric argument ahead of the
        /// material. That value is consumed inside ItemFishingRod.
        /// </summary>
        public ItemFishingRod CreateFishingRod()
        {
            return (ItemFishingRod) new ItemFishingRod(346, 1, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.FishingRod)
                .SetDontAddToPalette(true)
                .SetTextureName("fishing_rod")
                .SetItemCategory(ItemCategory.FishingRod);
        }

        public ItemArrow CreateArrow()
        {
            return (ItemArrow) new ItemArrow(262, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.Arrow)
                .SetDontAddToPalette(true)
                .SetTextureName("arrow")
                .SetItemCategory(ItemCategory.BowAndArrows);
        }

        /// <summary>
        /// The snowball skips SetItemCategory, so its category stays at whatever the ItemSnowball
        /// constructor leaves.
        /// </summary>
        public ItemSnowball CreateSnowball()
        {
            return (ItemSnowball) new ItemSnowball(332)
                .SetKeyName(LangResources.Items.Snowball)
                .SetDontAddToPalette(true)
                .SetTextureName("snowball");
        }

        /// <summary>
        /// The wooden tools are the only tools given a fuel time: 200 for each of the five. That is
        /// twice the stick's 100 from CreateStick, so one wooden tool equals two sticks of fuel.
        /// Stone, iron, gold and diamond tools omit SetFuelTime, so they keep their constructor
        /// value.
        /// </summary>
        public ItemSword CreateWoodSword()
        {
            return (ItemSword) new ItemSword(268, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.WoodSword)
                .SetDontAddToPalette(true)
                .SetTextureName("wood_sword")
                .SetItemCategory(ItemCategory.Swords)
                .SetFuelTime(200);
        }

        /// <summary>
        /// The wooden sword, shovel, pickaxe and axe take consecutive first arguments 268 to 271.
        /// The wooden hoe breaks the run with 290.
        /// </summary>
        public ItemShovel CreateWoodShovel()
        {
            return (ItemShovel) new ItemShovel(269, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.WoodShovel)
                .SetDontAddToPalette(true)
                .SetTextureName("wood_shovel")
                .SetItemCategory(ItemCategory.Shovels)
                .SetFuelTime(200);
        }

        /// <summary>
        /// This is the same chain as the other wooden tools, so it carries the 200 fuel time. The
        /// method is named CreateWoodPickaxe while the stone, iron, gold and diamond versions use
        /// PickAxe.
        /// </summary>
        public ItemPickaxe CreateWoodPickaxe()
        {
            return (ItemPickaxe) new ItemPickaxe(270, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.WoodPickAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("wood_pickaxe")
                .SetItemCategory(ItemCategory.Pickaxes)
                .SetFuelTime(200);
        }

        public ItemAxe CreateWoodAxe()
        {
            return (ItemAxe) new ItemAxe(271, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.WoodAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("wood_axe")
                .SetItemCategory(ItemCategory.Axes)
                .SetFuelTime(200);
        }

        /// <summary>
        /// Every hoe sits outside its material's run: wood 290, stone 291, iron 292, diamond 293,
        /// gold 294.
        /// </summary>
        public ItemHoe CreateWoodHoe()
        {
            return (ItemHoe) new ItemHoe(290, ToolMaterial.Wood)
                .SetKeyName(LangResources.Items.WoodHoe)
                .SetDontAddToPalette(true)
                .SetTextureName("wood_hoe")
                .SetItemCategory(ItemCategory.Hoes)
                .SetFuelTime(200);
        }

        /// <summary>
        /// Stone tools repeat the wooden chain without SetFuelTime. Their first arguments run 272
        /// to 275 for sword, shovel, pickaxe and axe, with the hoe at 291.
        /// </summary>
        public ItemSword CreateStoneSword()
        {
            return (ItemSword) new ItemSword(272, ToolMaterial.Stone)
                .SetKeyName(LangResources.Items.StoneSword)
                .SetDontAddToPalette(true)
                .SetTextureName("stone_sword")
                .SetItemCategory(ItemCategory.Swords);
        }

        public ItemShovel CreateStoneShovel()
        {
            return (ItemShovel) new ItemShovel(273, ToolMaterial.Stone)
                .SetKeyName(LangResources.Items.StoneShovel)
                .SetDontAddToPalette(true)
                .SetTextureName("stone_shovel")
                .SetItemCategory(ItemCategory.Shovels);
        }

        public ItemPickaxe CreateStonePickAxe()
        {
            return (ItemPickaxe) new ItemPickaxe(274, ToolMaterial.Stone)
                .SetKeyName(LangResources.Items.StonePickAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("stone_pickaxe")
                .SetItemCategory(ItemCategory.Pickaxes);
        }

        public ItemAxe CreateStoneAxe()
        {
            return (ItemAxe) new ItemAxe(275, ToolMaterial.Stone)
                .SetKeyName(LangResources.Items.StoneAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("stone_axe")
                .SetItemCategory(ItemCategory.Axes);
        }

        public ItemHoe CreateStoneHoe()
        {
            return (ItemHoe) new ItemHoe(291, ToolMaterial.Stone)
                .SetKeyName(LangResources.Items.StoneHoe)
                .SetDontAddToPalette(true)
                .SetTextureName("stone_hoe")
                .SetItemCategory(ItemCategory.Hoes);
        }

        /// <summary>
        /// Iron tools do not follow the sword-first run: the sword takes 267, while shovel, pickaxe
        /// and axe take 256 to 258 and the hoe takes 292.
        /// </summary>
        public ItemSword CreateIronSword()
        {
            return (ItemSword) new ItemSword(267, ToolMaterial.Iron)
                .SetKeyName(LangResources.Items.IronSword)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_sword")
                .SetItemCategory(ItemCategory.Swords);
        }

        /// <summary>
        /// The iron shovel's 256 is the lowest first argument anywhere in this factory.
        /// </summary>
        public ItemShovel CreateIronShovel()
        {
            return (ItemShovel) new ItemShovel(256, ToolMaterial.Iron)
                .SetKeyName(LangResources.Items.IronShovel)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_shovel")
                .SetItemCategory(ItemCategory.Shovels);
        }

        public ItemPickaxe CreateIronPickAxe()
        {
            return (ItemPickaxe) new ItemPickaxe(257, ToolMaterial.Iron)
                .SetKeyName(LangResources.Items.IronPickAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_pickaxe")
                .SetItemCategory(ItemCategory.Pickaxes);
        }

        public ItemAxe CreateIronAxe()
        {
            return (ItemAxe) new ItemAxe(258, ToolMaterial.Iron)
                .SetKeyName(LangResources.Items.IronAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_axe")
                .SetItemCategory(ItemCategory.Axes);
        }

        public ItemHoe CreateIronHoe()
        {
            return (ItemHoe) new ItemHoe(292, ToolMaterial.Iron)
                .SetKeyName(LangResources.Items.IronHoe)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_hoe")
                .SetItemCategory(ItemCategory.Hoes);
        }

        /// <summary>
        /// Gold tools take 283 to 286 for sword, shovel, pickaxe and axe, and 294 for the hoe. The
        /// chain is otherwise identical to iron.
        /// </summary>
        public ItemSword CreateGoldSword()
        {
            return (ItemSword) new ItemSword(283, ToolMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldSword)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_sword")
                .SetItemCategory(ItemCategory.Swords);
        }

        public ItemShovel CreateGoldShovel()
        {
            return (ItemShovel) new ItemShovel(284, ToolMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldShovel)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_shovel")
                .SetItemCategory(ItemCategory.Shovels);
        }

        public ItemPickaxe CreateGoldPickAxe()
        {
            return (ItemPickaxe) new ItemPickaxe(285, ToolMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldPickAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_pickaxe")
                .SetItemCategory(ItemCategory.Pickaxes);
        }

        public ItemAxe CreateGoldAxe()
        {
            return (ItemAxe) new ItemAxe(286, ToolMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_axe")
                .SetItemCategory(ItemCategory.Axes);
        }

        public ItemHoe CreateGoldHoe()
        {
            return (ItemHoe) new ItemHoe(294, ToolMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldHoe)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_hoe")
                .SetItemCategory(ItemCategory.Hoes);
        }

        /// <summary>
        /// The diamond tool family passes ToolMaterial.Emerald as its material, while the diamond
        /// armor further down passes ArmorMaterial.Diamond. Code comparing tool materials must use
        /// the Emerald member for these five. Their first arguments are 276 to 279, with the hoe at
        /// 293.
        /// </summary>
        public ItemSword CreateDiamondSword()
        {
            return (ItemSword) new ItemSword(276, ToolMaterial.Emerald)
                .SetKeyName(LangResources.Items.DiamondSword)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_sword")
                .SetItemCategory(ItemCategory.Swords);
        }

        public ItemShovel CreateDiamondShovel()
        {
            return (ItemShovel) new ItemShovel(277, ToolMaterial.Emerald)
                .SetKeyName(LangResources.Items.DiamondShovel)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_shovel")
                .SetItemCategory(ItemCategory.Shovels);
        }

        public ItemPickaxe CreateDiamondPickAxe()
        {
            return (ItemPickaxe) new ItemPickaxe(278, ToolMaterial.Emerald)
                .SetKeyName(LangResources.Items.DiamondPickAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_pickaxe")
                .SetItemCategory(ItemCategory.Pickaxes);
        }

        public ItemAxe CreateDiamondAxe()
        {
            return (ItemAxe) new ItemAxe(279, ToolMaterial.Emerald)
                .SetKeyName(LangResources.Items.DiamondAxe)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_axe")
                .SetItemCategory(ItemCategory.Axes);
        }

        public ItemHoe CreateDiamondHoe()
        {
            return (ItemHoe) new ItemHoe(293, ToolMaterial.Emerald)
                .SetKeyName(LangResources.Items.DiamondHoe)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_hoe")
                .SetItemCategory(ItemCategory.Hoes);
        }

        /// <summary>
        /// Door items skip both SetDontAddToPalette and SetItemCategory, so the flag and the
        /// category keep their ItemDoor constructor values. The five doors differ only in first
        /// argument, key name and texture.
        /// </summary>
        public ItemDoor CreateWoodDoorItem()
        {
            return (ItemDoor) new ItemDoor(324)
                .SetKeyName(LangResources.Items.WoodDoor)
                .SetTextureName("wooddoor_item");
        }

        /// <summary>
        /// Built the same way as the wooden door. Only the first argument 330, the key name and the
        /// texture change.
        /// </summary>
        public ItemDoor CreateIronDoorItem()
        {
            return (ItemDoor) new ItemDoor(330)
                .SetKeyName(LangResources.Items.IronDoor)
                .SetTextureName("irondoor_item");
        }

        /// <summary>
        /// The birch, jungle and spruce doors take 428, 429 and 427. Their methods are not in that
        /// numeric order.
        /// </summary>
        public ItemDoor CreateBirchDoorItem()
        {
            return (ItemDoor) new ItemDoor(428)
                .SetKeyName(LangResources.Items.BirchDoor)
                .SetTextureName("birchdoor_item");
        }

        public ItemDoor CreateJungleDoorItem()
        {
            return (ItemDoor) new ItemDoor(429)
                .SetKeyName(LangResources.Items.JungleDoor)
                .SetTextureName("jungledoor_item");
        }

        public ItemDoor CreateSpruceDoorItem()
        {
            return (ItemDoor) new ItemDoor(427)
                .SetKeyName(LangResources.Items.SpruceDoor)
                .SetTextureName("sprucedoor_item");
        }

        /// <summary>
        /// The bed sets the palette flag, unlike the doors, but still gets no category.
        /// </summary>
        public ItemBed CreateBedItem()
        {
            return (ItemBed) new ItemBed(355)
                .SetKeyName(LangResources.Items.Bed)
                .SetDontAddToPalette(true)
                .SetTextureName("bed_item");
        }

        /// <summary>
        /// Here SetFuelTime comes before SetItemCategory, the reverse of the wooden tools. The
        /// stick's 100 is the smallest fuel time in this factory and the unit the other values can
        /// be measured against.
        /// </summary>
        public ItemRawMaterial CreateStick()
        {
            return (ItemRawMaterial) new ItemRawMaterial(280)
                .SetKeyName(LangResources.Items.Stick)
                .SetDontAddToPalette(true)
                .SetTextureName("stick")
                .SetFuelTime(100)
                .SetItemCategory(ItemCategory.Stick);
        }

        /// <summary>
        /// The iron, gold and diamond ingots all share ItemCategory.Ingots, so category lookups
        /// cannot tell them apart. Only their first arguments (265, 266, 264) and textures can.
        /// </summary>
        public ItemRawMaterial CreateIronIngot()
        {
            return (ItemRawMaterial) new ItemRawMaterial(265)
                .SetKeyName(LangResources.Items.IronIngot)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_ingot")
                .SetItemCategory(ItemCategory.Ingots);
        }

        public ItemRawMaterial CreateGoldIngot()
        {
            return (ItemRawMaterial) new ItemRawMaterial(266)
                .SetKeyName(LangResources.Items.GoldIngot)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_ingot")
                .SetItemCategory(ItemCategory.Ingots);
        }

        public ItemRawMaterial CreateDiamondIngot()
        {
            return (ItemRawMaterial) new ItemRawMaterial(264)
                .SetKeyName(LangResources.Items.DiamondIngot)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_ingot")
                .SetItemCategory(ItemCategory.Ingots);
        }

        /// <summary>
        /// A single dye item is built with the LapisLazuli key name, the lapis_lazuli texture and
        /// the WoolDyes category. Every call returns that same configuration.
        /// </summary>
        public ItemDye CreateDye()
        {
            return (ItemDye) new ItemDye(351)
                .SetKeyName(LangResources.Items.LapisLazuli)
                .SetDontAddToPalette(true)
                .SetTextureName("lapis_lazuli")
                .SetItemCategory(ItemCategory.WoolDyes);
        }

        /// <summary>
        /// Coal's fuel time of 1600 is 16 sticks at 100 each, or 8 wooden tools at 200 each. Coal
        /// has no category.
        /// </summary>
        public ItemCoal CreateCoal()
        {
            return (ItemCoal) new ItemCoal(263)
                .SetKeyName(LangResources.Items.Coal)
                .SetDontAddToPalette(true)
                .SetTextureName("coal")
                .SetFuelTime(1600);
        }

        /// <summary>
        /// The cake passes a second number and a false flag to ItemCake, and it leaves the palette
        /// flag unset, unlike the foods that follow.
        /// </summary>
        public ItemCake CreateCake()
        {
            return (ItemCake) new ItemCake(354, 92, false)
                .SetKeyName(LangResources.Items.Cake)
                .SetTextureName("cake")
                .SetItemCategory(ItemCategory.Cake);
        }

        /// <summary>
        /// The boolean passed to ItemFood is true for every beef, porkchop, chicken, mutton and
        /// rabbit entry and for rotten flesh. It is false for every other ItemFood and
        /// UnstackableItemFood built here, the golden apple included.
        /// </summary>
        public ItemFood CreateRawBeef()
        {
            return (ItemFood) new ItemFood(363, true)
                .SetKeyName(LangResources.Items.RawBeef)
                .SetDontAddToPalette(true)
                .SetTextureName("raw_beef");
        }

        public ItemFood CreateRawRabbit()
        {
            return (ItemFood) new ItemFood(411, true)
                .SetKeyName(LangResources.Items.RawRabbit)
                .SetDontAddToPalette(true)
                .SetTextureName("raw_rabbit");
        }

        /// <summary>
        /// Rabbit hide is a raw material with no category, unlike leather, which gets
        /// ItemCategory.Leather.
        /// </summary>
        public ItemRawMaterial CreateRabbitHide()
        {
            return (ItemRawMaterial) new ItemRawMaterial(415)
                .SetKeyName(LangResources.Items.RabbitHide)
                .SetDontAddToPalette(true)
                .SetTextureName("rabbit_hide");
        }

        public ItemFood CreateRawPorkchop()
        {
            return (ItemFood) new ItemFood(319, true)
                .SetKeyName(LangResources.Items.RawPorkchop)
                .SetDontAddToPalette(true)
                .SetTextureName("raw_porkchop");
        }

        public ItemFood CreateApple()
        {
            return (ItemFood) new ItemFood(260, false)
                .SetKeyName(LangResources.Items.Apple)
                .SetDontAddToPalette(true)
                .SetTextureName("apple");
        }

        /// <summary>
        /// The golden apple is its own subtype, ItemGoldApple, with its own category. It takes the
        /// same false flag as the plain apple.
        /// </summary>
        public ItemGoldApple CreateGoldenApple()
        {
            return (ItemGoldApple) new ItemGoldApple(322, false)
                .SetKeyName(LangResources.Items.GoldenApple)
                .SetDontAddToPalette(true)
                .SetTextureName("golden_apple")
                .SetItemCategory(ItemCategory.GoldenApple);
        }

        /// <summary>
        /// The object is an UnstackableItemFood, but the method returns it as ItemFood. The cast
        /// succeeds at run time only because that subtype is an ItemFood, and callers see only the
        /// base food type. The rabbit stew and beetroot soup follow the same pattern.
        /// </summary>
        public ItemFood CreateMushroomStew()
        {
            return (ItemFood) new UnstackableItemFood(282, false)
                .SetKeyName(LangResources.Items.MushroomStew)
                .SetDontAddToPalette(true)
                .SetTextureName("mushroom_stew")
                .SetItemCategory(ItemCategory.MushroomStew);
        }

        /// <summary>
        /// Built the same way as the mushroom stew. It gets its own RabbitStew category.
        /// </summary>
        public ItemFood CreateRabbitStew()
        {
            return (ItemFood) new UnstackableItemFood(413, false)
                .SetKeyName(LangResources.Items.RabbitStew)
                .SetDontAddToPalette(true)
                .SetTextureName("rabbit_stew")
                .SetItemCategory(ItemCategory.RabbitStew);
        }

        public ItemFood CreatePumpkinPie()
        {
            return (ItemFood) new ItemFood(400, false)
                .SetKeyName(LangResources.Items.PumpkinPie)
                .SetDontAddToPalette(true)
                .SetTextureName("pumpkin_pie")
                .SetItemCategory(ItemCategory.PumpkinPie);
        }

        /// <summary>
        /// The key name member is LangResources.Items.RottenFlash, spelled as it stands, so
        /// renaming the resource means changing this line too.
        /// </summary>
        public ItemFood CreateRottenFlesh()
        {
            return (ItemFood) new ItemFood(367, true)
                .SetKeyName(LangResources.Items.RottenFlash)
                .SetDontAddToPalette(true)
                .SetTextureName("rotten_flesh");
        }

        /// <summary>
        /// The steak and the cooked porkchop, chicken, mutton and rabbit pass true, the same as
        /// their raw counterparts.
        /// </summary>
        public ItemFood CreateSteak()
        {
            return (ItemFood) new ItemFood(364, true)
                .SetKeyName(LangResources.Items.Steak)
                .SetDontAddToPalette(true)
                .SetTextureName("steak");
        }

        public ItemFood CreateCookedPorkchop()
        {
            return (ItemFood) new ItemFood(320, true)
                .SetKeyName(LangResources.Items.CookedPorkchop)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_porkchop");
        }

        /// <summary>
        /// The egg is its own ItemEgg subtype, with no category and no potion flag.
        /// </summary>
        public ItemEgg CreateEgg()
        {
            return (ItemEgg) new ItemEgg(344)
                .SetKeyName(LangResources.Items.Egg)
                .SetDontAddToPalette(true)
                .SetTextureName("egg");
        }

        /// <summary>
        /// Sugar cane is the only ItemSeeds entry that omits SetDontAddToPalette, so its flag keeps
        /// the ItemSeeds constructor value. The other seeds set it to true.
        /// </summary>
        public ItemSeeds CreateSugarCane()
        {
            return (ItemSeeds) new ItemSeeds(338, 83)
                .SetKeyName(LangResources.Items.SugarCane)
                .SetTextureName("sugar_cane_item");
        }

        public ItemFood CreateBread()
        {
            return (ItemFood) new ItemFood(297, false)
                .SetKeyName(LangResources.Items.Bread)
                .SetDontAddToPalette(true)
                .SetTextureName("bread")
                .SetItemCategory(ItemCategory.Bread);
        }

        /// <summary>
        /// The key name members RawChiken and CookedChiken are spelled as they stand in
        /// LangResources.
        /// </summary>
        public ItemFood CreateRawChicken()
        {
            return (ItemFood) new ItemFood(365, true)
                .SetKeyName(LangResources.Items.RawChiken)
                .SetDontAddToPalette(true)
                .SetTextureName("raw_chicken");
        }

        public ItemFood CreateCookedChicken()
        {
            return (ItemFood) new ItemFood(366, true)
                .SetKeyName(LangResources.Items.CookedChiken)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_chicken");
        }

        public ItemFood CreateRawMutton()
        {
            return (ItemFood) new ItemFood(423, true)
                .SetKeyName(LangResources.Items.RawMutton)
                .SetDontAddToPalette(true)
                .SetTextureName("raw_mutton");
        }

        public ItemFood CreateCookedMutton()
        {
            return (ItemFood) new ItemFood(424, true)
                .SetKeyName(LangResources.Items.CookedMutton)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_mutton");
        }

        /// <summary>
        /// The carrot and the potato use ItemSeedFood with two integer arguments (391, 141 and 392,
        /// 142), whereas the cooked potato below is a plain ItemFood.
        /// </summary>
        public ItemSeedFood CreateCarrot()
        {
            return (ItemSeedFood) new ItemSeedFood(391, 141)
                .SetKeyName(LangResources.Items.Carrot)
                .SetDontAddToPalette(true)
                .SetTextureName("carrot_item");
        }

        public ItemSeedFood CreatePotato()
        {
            return (ItemSeedFood) new ItemSeedFood(392, 142)
                .SetKeyName(LangResources.Items.Potato)
                .SetDontAddToPalette(true)
                .SetTextureName("potato_item");
        }

        public ItemFood CreateBeetroot()
        {
            return (ItemFood) new ItemFood(434, false)
                .SetKeyName(LangResources.Items.Beetroot)
                .SetDontAddToPalette(true)
                .SetTextureName("beetroot");
        }

        /// <summary>
        /// Beetroot seeds are ItemSeeds with second argument 207, while the beetroot itself is a
        /// plain ItemFood with no second integer.
        /// </summary>
        public ItemSeeds CreateBeetrootSeeds()
        {
            return (ItemSeeds) new ItemSeeds(435, 207)
                .SetKeyName(LangResources.Items.BeetrootSeeds)
                .SetDontAddToPalette(true)
                .SetTextureName("beetroot_seed");
        }

        public ItemFood CreateCookedPotato()
        {
            return (ItemFood) new ItemFood(393, false)
                .SetKeyName(LangResources.Items.CookedPotato)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_potato");
        }

        /// <summary>
        /// The third UnstackableItemFood, returned as ItemFood, with its own BeetrootSoup category.
        /// </summary>
        public ItemFood CreateBeetrootSoup()
        {
            return (ItemFood) new UnstackableItemFood(436, false)
                .SetKeyName(LangResources.Items.BeetrootSoup)
                .SetDontAddToPalette(true)
                .SetTextureName("beetroot_soup")
                .SetItemCategory(ItemCategory.BeetrootSoup);
        }

        public ItemFood CreateCookedRabbit()
        {
            return (ItemFood) new ItemFood(412, true)
                .SetKeyName(LangResources.Items.CookedRabbit)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_rabbit");
        }

        /// <summary>
        /// The poisonous potato is a plain ItemFood with false, configured the same as the cooked
        /// potato apart from its first argument and names.
        /// </summary>
        public ItemFood CreatePoisonousPotato()
        {
            return (ItemFood) new ItemFood(394, false)
                .SetKeyName(LangResources.Items.PoisonousPotato)
                .SetDontAddToPalette(true)
                .SetTextureName("poisonous_potato");
        }

        /// <summary>
        /// The spider eye is a food that also sets the potion-ingredient flag, and here that setter
        /// runs first in the chain. The fermented spider eye is a separate raw material with its
        /// own flag and the Ingredients category.
        /// </summary>
        public ItemFood CreateSpiderEye()
        {
            return (ItemFood) new ItemFood(375, false)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.SpiderEye)
                .SetDontAddToPalette(true)
                .SetTextureName("spider_eye");
        }

        public ItemFood CreateMelon()
        {
            return (ItemFood) new ItemFood(360, false)
                .SetKeyName(LangResources.Items.MelonSlice)
                .SetDontAddToPalette(true)
                .SetTextureName("melon_slice");
        }

        /// <summary>
        /// The armor first arguments form blocks of four: leather 298 to 301, chain 302 to 305,
        /// iron 306 to 309, diamond 310 to 313 and gold 314 to 317. Each block runs helmet, chest
        /// plate, leggings, boots. The methods in this file are ordered leather, gold, chain, iron,
        /// diamond instead.
        /// </summary>
        public ItemArmor CreateLeatherHelmet()
        {
            return (ItemArmor) new ItemArmor(298, ArmorType.Helmet, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherHelmet)
                .SetDontAddToPalette(true)
                .SetTextureName("leather_helmet")
                .SetItemCategory(ItemCategory.Helmets);
        }

        /// <summary>
        /// Each armor piece's category matches its ArmorType: Helmet goes with Helmets, ChestPlate
        /// with Chestplates, Leggins with Leggings and Boots with Boots, across all five materials.
        /// </summary>
        public ItemArmor CreateLeatherChestPlate()
        {
            return (ItemArmor) new ItemArmor(299, ArmorType.ChestPlate, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherChest)
                .SetDontAddToPalette(true)
                .SetTextureName("leather_chest_plate")
                .SetItemCategory(ItemCategory.Chestplates);
        }

        /// <summary>
        /// The enum member is ArmorType.Leggins and the category is ItemCategory.Leggings. Both
        /// spellings are used as they stand.
        /// </summary>
        public ItemArmor CreateLeatherLeggins()
        {
            return (ItemArmor) new ItemArmor(300, ArmorType.Leggins, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherLegs)
                .SetDontAddToPalette(true)
                .SetTextureName("leather_leggins")
                .SetItemCategory(ItemCategory.Leggings);
        }

        public ItemArmor CreateLeatherBoots()
        {
            return (ItemArmor) new ItemArmor(301, ArmorType.Boots, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherBoots)
                .SetDontAddToPalette(true)
                .SetTextureName("leather_boots")
                .SetItemCategory(ItemCategory.Boots);
        }

        /// <summary>
        /// Gold armor appears second in this file but takes the highest block, 314 to 317.
        /// </summary>
        public ItemArmor CreateGoldHelmet()
        {
            return (ItemArmor) new ItemArmor(314, ArmorType.Helmet, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldHelmet)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_helmet")
                .SetItemCategory(ItemCategory.Helmets);
        }

        public ItemArmor CreateGoldChestPlate()
        {
            return (ItemArmor) new ItemArmor(315, ArmorType.ChestPlate, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldChest)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_chest_plate")
                .SetItemCategory(ItemCategory.Chestplates);
        }

        public ItemArmor CreateGoldLeggins()
        {
            return (ItemArmor) new ItemArmor(316, ArmorType.Leggins, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldLegs)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_leggins")
                .SetItemCategory(ItemCategory.Leggings);
        }

        public ItemArmor CreateGoldBoots()
        {
            return (ItemArmor) new ItemArmor(317, ArmorType.Boots, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldBoots)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_boots")
                .SetItemCategory(ItemCategory.Boots);
        }

        /// <summary>
        /// Chain armor uses ArmorMaterial.Chain. There is no matching ToolMaterial among the tools
        /// above.
        /// </summary>
        public ItemArmor CreateChainHelmet()
        {
            return (ItemArmor) new ItemArmor(302, ArmorType.Helmet, ArmorMaterial.Chain)
                .SetKeyName(LangResources.Items.ChainHelmet)
                .SetDontAddToPalette(true)
                .SetTextureName("chain_helmet")
                .SetItemCategory(ItemCategory.Helmets);
        }

        public ItemArmor CreateChainChestPlate()
        {
            return (ItemArmor) new ItemArmor(303, ArmorType.ChestPlate, ArmorMaterial.Chain)
                .SetKeyName(LangResources.Items.ChainChest)
                .SetDontAddToPalette(true)
                .SetTextureName("chain_chest_plate")
                .SetItemCategory(ItemCategory.Chestplates);
        }

        public ItemArmor CreateChainLeggins()
        {
            return (ItemArmor) new ItemArmor(304, ArmorType.Leggins, ArmorMaterial.Chain)
                .SetKeyName(LangResources.Items.ChainLegs)
                .SetDontAddToPalette(true)
                .SetTextureName("chain_leggins")
                .SetItemCategory(ItemCategory.Leggings);
        }

        public ItemArmor CreateChainBoots()
        {
            return (ItemArmor) new ItemArmor(305, ArmorType.Boots, ArmorMaterial.Chain)
                .SetKeyName(LangResources.Items.ChainBoots)
                .SetDontAddToPalette(true)
                .SetTextureName("chain_boots")
                .SetItemCategory(ItemCategory.Boots);
        }

        public ItemArmor CreateIronHelmet()
        {
            return (ItemArmor) new ItemArmor(306, ArmorType.Helmet, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronHelmet)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_helmet")
                .SetItemCategory(ItemCategory.Helmets);
        }

        public ItemArmor CreateIronChestPlate()
        {
            return (ItemArmor) new ItemArmor(307, ArmorType.ChestPlate, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronChest)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_chest_plate")
                .SetItemCategory(ItemCategory.Chestplates);
        }

        public ItemArmor CreateIronLeggins()
        {
            return (ItemArmor) new ItemArmor(308, ArmorType.Leggins, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronLegs)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_leggins")
                .SetItemCategory(ItemCategory.Leggings);
        }

        public ItemArmor CreateIronBoots()
        {
            return (ItemArmor) new ItemArmor(309, ArmorType.Boots, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronBoots)
                .SetDontAddToPalette(true)
                .SetTextureName("iron_boots")
                .SetItemCategory(ItemCategory.Boots);
        }

        /// <summary>
        /// Diamond armor passes ArmorMaterial.Diamond, unlike the diamond tools, which pass
        /// ToolMaterial.Emerald.
        /// </summary>
        public ItemArmor CreateDiamondHelmet()
        {
            return (ItemArmor) new ItemArmor(310, ArmorType.Helmet, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondHelmet)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_helmet")
                .SetItemCategory(ItemCategory.Helmets);
        }

        public ItemArmor CreateDiamondChestPlate()
        {
            return (ItemArmor) new ItemArmor(311, ArmorType.ChestPlate, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondChest)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_chest_plate")
                .SetItemCategory(ItemCategory.Chestplates);
        }

        public ItemArmor CreateDiamondLeggins()
        {
            return (ItemArmor) new ItemArmor(312, ArmorType.Leggins, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondLegs)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_leggins")
                .SetItemCategory(ItemCategory.Leggings);
        }

        public ItemArmor CreateDiamondBoots()
        {
            return (ItemArmor) new ItemArmor(313, ArmorType.Boots, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondBoots)
                .SetDontAddToPalette(true)
                .SetTextureName("diamond_boots")
                .SetItemCategory(ItemCategory.Boots);
        }

        /// <summary>
        /// Leather gets ItemCategory.Leather, which no other entry shares.
        /// </summary>
        public ItemRawMaterial CreateLeatherItem()
        {
            return (ItemRawMaterial) new ItemRawMaterial(334)
                .SetKeyName(LangResources.Items.Leather)
                .SetDontAddToPalette(true)
                .SetTextureName("leather")
                .SetItemCategory(ItemCategory.Leather);
        }

        /// <summary>
        /// These are plain seeds with second argument 59. Like the pumpkin and melon seeds, they
        /// have no category.
        /// </summary>
        public ItemSeeds CreateSeeds()
        {
            return (ItemSeeds) new ItemSeeds(295, 59)
                .SetKeyName(LangResources.Items.Seeds)
                .SetDontAddToPalette(true)
                .SetTextureName("seeds");
        }

        /// <summary>
        /// Wheat is a raw material with its own Wheat category. The bread further down is the food
        /// with the Bread category.
        /// </summary>
        public ItemRawMaterial CreateWheat()
        {
            return (ItemRawMaterial) new ItemRawMaterial(296)
                .SetKeyName(LangResources.Items.Wheat)
                .SetDontAddToPalette(true)
                .SetTextureName("wheat")
                .SetItemCategory(ItemCategory.Wheat);
        }

        /// <summary>
        /// The pumpkin and melon seeds differ only in first argument (361, 362), second argument
        /// (104, 105), key name and texture.
        /// </summary>
        public ItemSeeds CreatePumpkinSeeds()
        {
            return (ItemSeeds) new ItemSeeds(361, 104)
                .SetKeyName(LangResources.Items.PumpkinSeeds)
                .SetDontAddToPalette(true)
                .SetTextureName("pumpkin_seeds");
        }

        public ItemSeeds CreateMelonSeeds()
        {
            return (ItemSeeds) new ItemSeeds(362, 105)
                .SetKeyName(LangResources.Items.MelonSeeds)
                .SetDontAddToPalette(true)
                .SetTextureName("melon_seeds");
        }

        /// <summary>
        /// All three buckets share the ItemBucket type and take three integers. Only the water
        /// bucket also receives the audio controller, and only the empty bucket gets
        /// ItemCategory.Bucket. The empty bucket's third argument is 16, while both filled buckets
        /// pass 1.
        /// </summary>
        public ItemBucket CreateBucketEmpty()
        {
            return (ItemBucket) new ItemBucket(325, 0, 16)
                .SetKeyName(LangResources.Items.BucketEmpty)
                .SetDontAddToPalette(true)
                .SetTextureName("bucket")
                .SetItemCategory(ItemCategory.Bucket);
        }

        /// <summary>
        /// This is the only method that uses _audioController, passed through the four-argument
        /// ItemBucket constructor.
        /// </summary>
        public ItemBucket CreateBucketWater()
        {
            return (ItemBucket) new ItemBucket(326, 8, 1, _audioController)
                .SetKeyName(LangResources.Items.BucketWater)
                .SetDontAddToPalette(true)
                .SetTextureName("water_bucket");
        }

        /// <summary>
        /// The lava bucket's fuel time of 20000 is the largest here. It equals 12.5 coal at 1600,
        /// 200 sticks at 100, or 100 wooden tools at 200.
        /// </summary>
        public ItemBucket CreateBucketLava()
        {
            return (ItemBucket) new ItemBucket(327, 10, 1)
                .SetKeyName(LangResources.Items.BucketLava)
                .SetDontAddToPalette(true)
                .SetTextureName("lava_bucket")
                .SetFuelTime(20000);
        }

        /// <summary>
        /// Milk uses its own ItemBucketMilk type with a single argument rather than the
        /// three-integer ItemBucket constructor.
        /// </summary>
        public ItemBucketMilk CreateBucketMilk()
        {
            return (ItemBucketMilk) new ItemBucketMilk(335)
                .SetKeyName(LangResources.Items.BucketMilk)
                .SetDontAddToPalette(true)
                .SetTextureName("milk_bucket");
        }

        /// <summary>
        /// The feather, string, clay, brick and bone are plain raw materials that set only key
        /// name, palette flag and texture.
        /// </summary>
        public ItemRawMaterial CreateFeather()
        {
            return (ItemRawMaterial) new ItemRawMaterial(288)
                .SetKeyName(LangResources.Items.Feather)
                .SetDontAddToPalette(true)
                .SetTextureName("feather");
        }

        public ItemRawMaterial CreateString()
        {
            return (ItemRawMaterial) new ItemRawMaterial(287)
                .SetKeyName(LangResources.Items.String)
                .SetDontAddToPalette(true)
                .SetTextureName("string");
        }

        public ItemRawMaterial CreateClay()
        {
            return (ItemRawMaterial) new ItemRawMaterial(337)
                .SetKeyName(LangResources.Items.Clay)
                .SetDontAddToPalette(true)
                .SetTextureName("clay_item");
        }

        public ItemRawMaterial CreateBrick()
        {
            return (ItemRawMaterial) new ItemRawMaterial(336)
                .SetKeyName(LangResources.Items.Brick)
                .SetDontAddToPalette(true)
                .SetTextureName("brick_item");
        }

        public ItemRawMaterial CreateBone()
        {
            return (ItemRawMaterial) new ItemRawMaterial(352)
                .SetKeyName(LangResources.Items.Bone)
                .SetDontAddToPalette(true)
                .SetTextureName("bone");
        }

        /// <summary>
        /// Blaze powder sets the potion-ingredient flag after its key name. The blaze rod further
        /// down gets the Ingredients category but no potion flag.
        /// </summary>
        public ItemRawMaterial CreateBlazePowder()
        {
            return (ItemRawMaterial) new ItemRawMaterial(377)
                .SetKeyName(LangResources.Items.BlazePowder)
                .SetPotionIngredient(true)
                .SetDontAddToPalette(true)
                .SetTextureName("blaze_powder");
        }

        /// <summary>
        /// The bowl has its own ItemBowl type and Bowl category. The stews above are separate
        /// objects and do not reference it.
        /// </summary>
        public ItemBowl CreateBowl()
        {
            return (ItemBowl) new ItemBowl(281)
                .SetKeyName(LangResources.Items.Bowl)
                .SetDontAddToPalette(true)
                .SetTextureName("bowl")
                .SetItemCategory(ItemCategory.Bowl);
        }

        /// <summary>
        /// The cauldron and the brewing stand both omit SetDontAddToPalette. Each passes a second
        /// integer (118 and 117) to its own item type.
        /// </summary>
        public ItemCauldron CreateCauldron()
        {
            return (ItemCauldron) new ItemCauldron(380, 118)
                .SetKeyName(LangResources.Items.Cauldron)
                .SetTextureName("cauldron_item");
        }

        /// <summary>
        /// The glass bottle sets the palette flag and its own GlassBottle category. The potions
        /// below share a different category.
        /// </summary>
        public ItemGlassBottle CreateGlassBottle()
        {
            return (ItemGlassBottle) new ItemGlassBottle(374)
                .SetKeyName(LangResources.Items.GlassBottle)
                .SetDontAddToPalette(true)
                .SetTextureName("bottle_empty")
                .SetItemCategory(ItemCategory.GlassBottle);
        }

        /// <summary>
        /// Potions skip SetKeyName and SetTextureName entirely, so their name and texture keep
        /// whatever the ItemPotion constructor leaves. The potion and the splash potion share
        /// ItemCategory.Potions.
        /// </summary>
        public ItemPotion CreatePotion()
        {
            return (ItemPotion) new ItemPotion(373)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Potions);
        }

        /// <summary>
        /// Configured exactly like CreatePotion apart from the ItemSplash type and its first
        /// argument, 438.
        /// </summary>
        public ItemSplash CreateSplash()
        {
            return (ItemSplash) new ItemSplash(438)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Potions);
        }

        public ItemBrewingStand CreateBrewingStand()
        {
            return (ItemBrewingStand) new ItemBrewingStand(379, 117)
                .SetKeyName(LangResources.Items.BrewingStand)
                .SetTextureName("brewing_stand")
                .SetItemCategory(ItemCategory.BrewingStand);
        }

        /// <summary>
        /// Nether wart is an ItemSeeds entry that also sets the potion-ingredient flag. It is the
        /// only seed here that does.
        /// </summary>
        public ItemSeeds CreateNetherWart()
        {
            return (ItemSeeds) new ItemSeeds(372, 115)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.NetherWart)
                .SetDontAddToPalette(true)
                .SetTextureName("nether_wart");
        }

        /// <summary>
        /// Ghast tear and rabbit foot set the potion flag first and leave the category unset.
        /// </summary>
        public ItemRawMaterial CreateGhastTear()
        {
            return (ItemRawMaterial) new ItemRawMaterial(370)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.GhastTear)
                .SetDontAddToPalette(true)
                .SetTextureName("ghast_tear");
        }

        public ItemRawMaterial CreateRabbitFoot()
        {
            return (ItemRawMaterial) new ItemRawMaterial(414)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.RabbitFoot)
                .SetDontAddToPalette(true)
                .SetTextureName("rabbit_foot");
        }

        /// <summary>
        /// ItemCategory.Ingredients is shared by magma cream, fermented spider eye, slimeball,
        /// blaze rod and gunpowder. Slimeball and blaze rod do not set the potion flag, so that
        /// category does not imply it.
        /// </summary>
        public ItemRawMaterial CreateMagmaCream()
        {
            return (ItemRawMaterial) new ItemRawMaterial(378)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.MagmaCream)
                .SetDontAddToPalette(true)
                .SetTextureName("magma_cream")
                .SetItemCategory(ItemCategory.Ingredients);
        }

        public ItemRawMaterial CreateFermentedSpiderEye()
        {
            return (ItemRawMaterial) new ItemRawMaterial(376)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.FermentedSpiderEye)
                .SetDontAddToPalette(true)
                .SetTextureName("spider_eye_fermented")
                .SetItemCategory(ItemCategory.Ingredients);
        }

        /// <summary>
        /// The golden carrot is a food with false that also sets the potion flag and its own
        /// GoldenCarrot category.
        /// </summary>
        public ItemFood CreateGoldenCarrot()
        {
            return (ItemFood) new ItemFood(396, false)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.GoldenCarrot)
                .SetDontAddToPalette(true)
                .SetTextureName("carrot_golden")
                .SetItemCategory(ItemCategory.GoldenCarrot);
        }

        /// <summary>
        /// The glistering melon is a raw material with the potion flag and its own category. The
        /// melon slice above is a food without either.
        /// </summary>
        public ItemRawMaterial CreateGlisteringMelon()
        {
            return (ItemRawMaterial) new ItemRawMaterial(382)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.GlisteringMelon)
                .SetDontAddToPalette(true)
                .SetTextureName("melon_glistering")
                .SetItemCategory(ItemCategory.GlisteringMelon);
        }

        /// <summary>
        /// The gold nugget gets the GoldenNugget category but no potion flag.
        /// </summary>
        public ItemRawMaterial CreateGoldNugget()
        {
            return (ItemRawMaterial) new ItemRawMaterial(371)
                .SetKeyName(LangResources.Items.GoldNugget)
                .SetDontAddToPalette(true)
                .SetTextureName("gold_nugget")
                .SetItemCategory(ItemCategory.GoldenNugget);
        }

        /// <summary>
        /// The slimeball is in the Ingredients category without the potion flag.
        /// </summary>
        public ItemRawMaterial CreateSlimeball()
        {
            return (ItemRawMaterial) new ItemRawMaterial(341)
                .SetKeyName(LangResources.Items.Slimeball)
                .SetDontAddToPalette(true)
                .SetTextureName("slimeball")
                .SetItemCategory(ItemCategory.Ingredients);
        }

        /// <summary>
        /// Redstone and glowstone dust set the potion flag but leave the category unset.
        /// </summary>
        public ItemRawMaterial CreateRedstoneDust()
        {
            return (ItemRawMaterial) new ItemRawMaterial(331)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.RedstoneDust)
                .SetDontAddToPalette(true)
                .SetTextureName("redstone_dust");
        }

        public ItemRawMaterial CreateGlowstoneDust()
        {
            return (ItemRawMaterial) new ItemRawMaterial(348)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.GlowstoneDust)
                .SetDontAddToPalette(true)
                .SetTextureName("glowstone_dust");
        }

        /// <summary>
        /// Raw fish is its own ItemFish type with the potion flag. The cooked fish below is an
        /// ItemCookedFish without it.
        /// </summary>
        public ItemFish CreateFish()
        {
            return (ItemFish) new ItemFish(349)
                .SetPotionIngredient(true)
                .SetKeyName(LangResources.Items.RawFish)
                .SetDontAddToPalette(true)
                .SetTextureName("fish");
        }

        public ItemCookedFish CreateCookedFish()
        {
            return (ItemCookedFish) new ItemCookedFish(350)
                .SetKeyName(LangResources.Items.CookedFish)
                .SetDontAddToPalette(true)
                .SetTextureName("cooked_fish");
        }

        /// <summary>
        /// Flint is a plain raw material. Flint and steel below is a separate ItemFlintAndSteel
        /// type with its own category.
        /// </summary>
        public ItemRawMaterial CreateFlint()
        {
            return (ItemRawMaterial) new ItemRawMaterial(318)
                .SetKeyName(LangResources.Items.Flint)
                .SetDontAddToPalette(true)
                .SetTextureName("flint");
        }

        public ItemRawMaterial CreateBlazeRod()
        {
            return (ItemRawMaterial) new ItemRawMaterial(369)
                .SetKeyName(LangResources.Items.BlazeRod)
                .SetDontAddToPalette(true)
                .SetTextureName("blaze_rod")
                .SetItemCategory(ItemCategory.Ingredients);
        }

        public ItemFlintAndSteel CreateFlintAndSteel()
        {
            return (ItemFlintAndSteel) new ItemFlintAndSteel(259)
                .SetKeyName(LangResources.Items.FlintAndSteel)
                .SetDontAddToPalette(true)
                .SetTextureName("flint_and_steel")
                .SetItemCategory(ItemCategory.FlintAndSteel);
        }

        /// <summary>
        /// Here the potion flag is set after the palette flag. The other flagged entries set it
        /// first or right after the key name.
        /// </summary>
        public ItemRawMaterial CreateGunpowder()
        {
            return (ItemRawMaterial) new ItemRawMaterial(289)
                .SetKeyName(LangResources.Items.Gunpowder)
                .SetDontAddToPalette(true)
                .SetPotionIngredient(true)
                .SetTextureName("gunpowder")
                .SetItemCategory(ItemCategory.Ingredients);
        }

        /// <summary>
        /// Sugar sets the potion flag after its key name and has no category.
        /// </summary>
        public ItemRawMaterial CreateSugar()
        {
            return (ItemRawMaterial) new ItemRawMaterial(353)
                .SetKeyName(LangResources.Items.Sugar)
                .SetPotionIngredient(true)
                .SetDontAddToPalette(true)
                .SetTextureName("sugar");
        }

        /// <summary>
        /// The cookie is a plain ItemFood with false and its own Cookie category.
        /// </summary>
        public ItemFood CreateCookie()
        {
            return (ItemFood) new ItemFood(357, false)
                .SetKeyName(LangResources.Items.Cookie)
                .SetDontAddToPalette(true)
                .SetTextureName("cookie")
                .SetItemCategory(ItemCategory.Cookie);
        }
    }
}
