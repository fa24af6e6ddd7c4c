/*
 * Declares one parameterless creation method per item kind. Each returns the most specific item
 * class from the Data namespace, so callers get tool, food, armor or container members without
 * casting. The methods fall into groups: five tool tiers (wood, stone, iron, gold, diamond), doors
 * and the bed, raw materials, food, armor by material and slot, seeds, buckets, and brewing and
 * other items. No method takes an argument, so the item produced is chosen entirely by which
 * method is called.
 */
using Planet.Model.Map.Item.Data;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// Many methods share a return type, such as ItemRawMaterial, ItemFood, ItemSeeds and
    /// ItemArmor. The type alone therefore does not tell items apart; the method name is what
    /// distinguishes them.
    /// </summary>
    public interface IItemFactory
    {
        ItemShears CreateShears();
        ItemBow CreateBow();
        ItemArrow CreateArrow();
        ItemFishingRod CreateFishingRod();
        ItemSnowball CreateSnowball();
        /// <summary>
        /// Each of the five material tiers repeats the same five tool methods in the same order:
        /// sword, shovel, pickaxe, axe, hoe. Each method returns that tool's own class.
        /// </summary>
        ItemSword CreateWoodSword();
        ItemShovel CreateWoodShovel();
        ItemPickaxe CreateWoodPickaxe();
        ItemAxe CreateWoodAxe();
        ItemHoe CreateWoodHoe();
        ItemSword CreateStoneSword();
        ItemShovel CreateStoneShovel();
        ItemPickaxe CreateStonePickAxe();
        ItemAxe CreateStoneAxe();
        ItemHoe CreateStoneHoe();
        ItemSword CreateIronSword();
        ItemShovel CreateIronShovel();
        ItemPickaxe CreateIronPickAxe();
        ItemAxe CreateIronAxe();
        ItemHoe CreateIronHoe();
        ItemSword CreateGoldSword();
        ItemShovel CreateGoldShovel();
        ItemPickaxe CreateGoldPickAxe();
        ItemAxe CreateGoldAxe();
        ItemHoe CreateGoldHoe();
        ItemSword CreateDiamondSword();
        ItemShovel CreateDiamondShovel();
        ItemPickaxe CreateDiamondPickAxe();
        ItemAxe CreateDiamondAxe();
        ItemHoe CreateDiamondHoe();
        /// <summary>
        /// Every door variant returns ItemDoor. The bed sits among them but has its own ItemBed
        /// type.
        /// </summary>
        ItemDoor CreateWoodDoorItem();
        ItemDoor CreateIronDoorItem();
        ItemDoor CreateSpruceDoorItem();
        ItemBed CreateBedItem();
        ItemDoor CreateBirchDoorItem();
        ItemDoor CreateJungleDoorItem();
        /// <summary>
        /// ItemRawMaterial covers plain crafting inputs. Coal is the exception here, with its own
        /// ItemCoal type.
        /// </summary>
        ItemRawMaterial CreateStick();
        ItemRawMaterial CreateIronIngot();
        ItemRawMaterial CreateGoldIngot();
        ItemRawMaterial CreateDiamondIngot();
        ItemCoal CreateCoal();
        /// <summary>
        /// Most food returns plain ItemFood. The golden apple uses ItemGoldApple, while carrot and
        /// potato use ItemSeedFood.
        /// </summary>
        ItemFood CreateRawBeef();
        ItemFood CreateRawRabbit();
        ItemFood CreateRawPorkchop();
        ItemFood CreateRottenFlesh();
        ItemFood CreateSteak();
        ItemFood CreateCookedPorkchop();
        ItemFood CreateApple();
        ItemGoldApple CreateGoldenApple();
        ItemFood CreateMushroomStew();
        ItemFood CreateRabbitStew();
        ItemFood CreatePumpkinPie();
        ItemEgg CreateEgg();
        /// <summary>
        /// Sugar cane returns ItemSeeds, the same type as the seed methods further down, rather
        /// than ItemRawMaterial.
        /// </summary>
        ItemSeeds CreateSugarCane();
        ItemFood CreateBread();
        ItemFood CreateRawChicken();
        ItemFood CreateCookedChicken();
        ItemSeedFood CreateCarrot();
        ItemSeedFood CreatePotato();
        ItemFood CreateCookedPotato();
        ItemFood CreateCookedRabbit();
        ItemFood CreatePoisonousPotato();
        ItemFood CreateSpiderEye();
        ItemFood CreateMelon();
        /// <summary>
        /// Armor runs in five material groups (leather, gold, chain, iron, diamond), each with the
        /// four slot methods Helmet, ChestPlate, Leggins and Boots. All twenty return ItemArmor.
        /// </summary>
        ItemArmor CreateLeatherHelmet();
        ItemArmor CreateLeatherChestPlate();
        ItemArmor CreateLeatherLeggins();
        ItemArmor CreateLeatherBoots();
        ItemArmor CreateGoldHelmet();
        ItemArmor CreateGoldChestPlate();
        ItemArmor CreateGoldLeggins();
        ItemArmor CreateGoldBoots();
        ItemArmor CreateChainHelmet();
        ItemArmor CreateChainChestPlate();
        ItemArmor CreateChainLeggins();
        ItemArmor CreateChainBoots();
        ItemArmor CreateIronHelmet();
        ItemArmor CreateIronChestPlate();
        ItemArmor CreateIronLeggins();
        ItemArmor CreateIronBoots();
        ItemArmor CreateDiamondHelmet();
        ItemArmor CreateDiamondChestPlate();
        ItemArmor CreateDiamondLeggins();
        ItemArmor CreateDiamondBoots();
        ItemRawMaterial CreateLeatherItem();
        ItemSeeds CreateSeeds();
        ItemRawMaterial CreateWheat();
        ItemSeeds CreatePumpkinSeeds();
        ItemSeeds CreateMelonSeeds();
        /// <summary>
        /// Empty, water and lava buckets share ItemBucket, while milk has its own ItemBucketMilk
        /// type.
        /// </summary>
        ItemBucket CreateBucketEmpty();
        ItemBucket CreateBucketWater();
        ItemBucket CreateBucketLava();
        ItemBucketMilk CreateBucketMilk();
        ItemRawMaterial CreateFeather();
        ItemRawMaterial CreateString();
        ItemFood CreateRawMutton();
        ItemFood CreateCookedMutton();
        ItemRawMaterial CreateClay();
        ItemRawMaterial CreateBrick();
        ItemRawMaterial CreateBone();
        ItemRawMaterial CreateBlazePowder();
        /// <summary>
        /// Bowl, cauldron, glass bottle, potion, splash and brewing stand each have a dedicated
        /// return type.
        /// </summary>
        ItemBowl CreateBowl();
        ItemCauldron CreateCauldron();
        ItemGlassBottle CreateGlassBottle();
        ItemPotion CreatePotion();
        ItemSplash CreateSplash();
        ItemBrewingStand CreateBrewingStand();
        ItemSeeds CreateNetherWart();
        ItemRawMaterial CreateGhastTear();
        ItemRawMaterial CreateRabbitFoot();
        ItemRawMaterial CreateMagmaCream();
        ItemRawMaterial CreateFermentedSpiderEye();
        ItemFood CreateGoldenCarrot();
        ItemRawMaterial CreateGlisteringMelon();
        ItemRawMaterial CreateGoldNugget();
        ItemRawMaterial CreateSlimeball();
        ItemRawMaterial CreateRedstoneDust();
        ItemRawMaterial CreateGlowstoneDust();
        /// <summary>
        /// Raw and cooked fish use separate types, ItemFish and ItemCookedFish, unlike the other
        /// raw and cooked food pairs, which both return ItemFood.
        /// </summary>
        ItemFish CreateFish();
        ItemCookedFish CreateCookedFish();
        ItemRawMaterial CreateRabbitHide();
        ItemRawMaterial CreateFlint();
        ItemFlintAndSteel CreateFlintAndSteel();
        ItemRawMaterial CreateBlazeRod();
        ItemRawMaterial CreateGunpowder();
        ItemRawMaterial CreateSugar();
        ItemFood CreateBeetroot();
        ItemSeeds CreateBeetrootSeeds();
        ItemFood CreateBeetrootSoup();
        /// <summary>
        /// Dye and cake each return a dedicated type, ItemDye and ItemCake.
        /// </summary>
        ItemDye CreateDye();
        ItemCake CreateCake();
        ItemFood CreateCookie();
    }
}
