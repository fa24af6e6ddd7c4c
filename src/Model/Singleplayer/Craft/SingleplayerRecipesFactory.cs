/*
 * Builds the fixed crafting and furnace recipe tables for single-player from hard-coded item ids,
 * metadata values and amounts. The constructor is the only caller of the Add helpers and fills
 * both public lists at construction time. AddCraftRecipe turns each CraftIngredient into item
 * stacks, numbers the recipe by its position in CraftRecipes, works out check_metadata from the
 * ingredients, and returns the recipe so the constructor can chain ResultSize, Inventory, Category
 * and CheckMetadata onto it. AddFurnaceRecipe copies only ids and metadata into one input and one
 * output item. Because of this numbering, the order of the AddCraftRecipe calls decides every
 * crafting recipe id.
 */
using System;
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Craft
{
	/// <summary>
	/// Callers read the two lists once construction has finished; nothing here adds to them after
	/// the constructor returns.
	/// </summary>
	public class SingleplayerRecipesFactory : ISingleplayerRecipesFactory
	{
		/// <summary>
		/// Loops bounded by "&lt;= ColorCountLastIndex" make 16 passes, covering metadata 0 through
		/// 15; "ColorCountLastIndex - i" reverses that range, so 0 maps to 15 and 15 maps to 0.
		/// </summary>
		private const int ColorCountLastIndex = 15;

		/// <summary>
		/// Both lists must be assigned before the first Add call, because AddCraftRecipe reads
		/// CraftRecipes.Count and both helpers append to the lists.
		/// </summary>
		public SingleplayerRecipesFactory()
		{
			CraftRecipes = new List<pCraftingRecipe>();
			FurnaceRecipes = new List<pFurnaceRecipe>();

			// This call resolves to the params overload because its second argument is a
			// CraftIngredient, so the result metadata is 0. As the first call it gets recipe id 0,
			// and its ingredient has metadata 0, so check_metadata stays false.
			AddCraftRecipe(54, new CraftIngredient(5, 8));
			
			AddCraftRecipe(82, new CraftIngredient(337, 4));
			
			AddCraftRecipe(58, new CraftIngredient(5, 4)).Inventory();
			
			// The ingredient metadata is 0 here, so check_metadata stays false, while the three
			// variants that follow set it to true automatically through metadata 1, 2 and 3.
			AddCraftRecipe(85, new CraftIngredient(5, 4), new CraftIngredient(280, 2)).ResultSize(3);
			
			AddCraftRecipe(188, new CraftIngredient(5, 4, 1), new CraftIngredient(280, 2)).ResultSize(3);
			AddCraftRecipe(189, new CraftIngredient(5, 4, 2), new CraftIngredient(280, 2)).ResultSize(3);
			AddCraftRecipe(190, new CraftIngredient(5, 4, 3), new CraftIngredient(280, 2)).ResultSize(3);
			
			AddCraftRecipe(107, new CraftIngredient(5, 2), new CraftIngredient(280, 4));
			
			AddCraftRecipe(183, new CraftIngredient(5, 2, 1), new CraftIngredient(280, 4));
			AddCraftRecipe(184, new CraftIngredient(5, 2, 2), new CraftIngredient(280, 4));
			AddCraftRecipe(185, new CraftIngredient(5, 2, 3), new CraftIngredient(280, 4));

			// These two recipes have identical ingredient lists and differ only in result id and
			// chained amount; each one still gets its own sequential id.
			AddCraftRecipe(96, new CraftIngredient(5, 6)).ResultSize(2);
			AddCraftRecipe(324, new CraftIngredient(5, 6)).ResultSize(3);

			AddCraftRecipe(427, new CraftIngredient(5, 6, 1)).ResultSize(3);
			AddCraftRecipe(428, new CraftIngredient(5, 6, 2)).ResultSize(3);
			AddCraftRecipe(429, new CraftIngredient(5, 6, 3)).ResultSize(3);

			AddCraftRecipe(330, new CraftIngredient(265, 6)).ResultSize(3);
			
			// The int second argument selects the metadata overload, giving result 351 with
			// metadata 15. Result 351:15 is added again later from a different ingredient, because
			// duplicate results are allowed and stored as separate entries.
			AddCraftRecipe(351, ColorCountLastIndex, new CraftIngredient(352, 1)).ResultSize(3).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			
			AddCraftRecipe(280, new CraftIngredient(5, 2)).ResultSize(4).Inventory();
			
			AddCraftRecipe(65, new CraftIngredient(5, 7)).ResultSize(3);
			
			AddCraftRecipe(61, new CraftIngredient(4, 8));
			
			AddCraftRecipe(102, new CraftIngredient(20, 6)).ResultSize(16);
			
			// Result metadata runs opposite to the ingredient's: when i = 0 the ingredient 351:0
			// gives result 95:15, and when i = 15 the ingredient 351:15 gives result 95:0.
			for (int i = 0; i <= ColorCountLastIndex; i++)
			{
				// On the i = 0 pass every ingredient metadata is 0, so the automatic flag stays
				// false and only the chained CheckMetadata call can mark that recipe.
				AddCraftRecipe(95, ColorCountLastIndex - i, new CraftIngredient(20, 8), new CraftIngredient(351, 1, i)).ResultSize(8).CheckMetadata();
			}
			
			// Unlike the loop above, the result metadata equals the ingredient metadata: 95:i
			// becomes 160:i.
			for (int i = 0; i <= ColorCountLastIndex; i++)
			{
				AddCraftRecipe(160, i, new CraftIngredient(95, 6, i)).ResultSize(16).CheckMetadata();
			}
			
			// Four passes each add two recipes, so the resulting ids alternate between result 5
			// and result 126 rather than forming two blocks.
			for (int i = 0; i < 4; i++)
			{
				AddCraftRecipe(5, i, new CraftIngredient(17, 1, i)).ResultSize(4).Inventory().CheckMetadata();
				
				AddCraftRecipe(126, i, new CraftIngredient(5, 3, i)).ResultSize(6).CheckMetadata();
			}

			// Starts at 1, so this gives 15 recipes. When i = 1 the dye ingredient is 351:14 and
			// the result is 35:1; when i = 15 the dye is 351:0 and the result is 35:15.
			for (int i = 1; i <= ColorCountLastIndex; i++)
			{
				AddCraftRecipe(35, i, new CraftIngredient(35, 1), new CraftIngredient(351, 1, ColorCountLastIndex - i)).CheckMetadata();
			}
			
			// Ingredient 35:i becomes result 171:i for all 16 values.
			for (int i = 0; i <= ColorCountLastIndex; i++)
			{
				AddCraftRecipe(171, i, new CraftIngredient(35, 2, i)).ResultSize(3).CheckMetadata();
			}
			
			// The ingredient metadata is 15, so check_metadata is already set to true inside
			// AddCraftRecipe before CheckMetadata is chained.
			AddCraftRecipe(216, new CraftIngredient(351, 9, ColorCountLastIndex)).CheckMetadata();

			// Reverses the previous recipe: one 216 becomes 351:15 with a chained amount of 9,
			// while the previous recipe takes nine 351:15.
			AddCraftRecipe(351, ColorCountLastIndex, new CraftIngredient(216, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			// Where an ingredient is written with an explicit metadata of 0, as in 38:0 on the
			// next line, it counts the same as no metadata, so that recipe's check_metadata stays
			// false.
			AddCraftRecipe(351, 1, new CraftIngredient(38, 1, 4)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 1, new CraftIngredient(38, 1, 0)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 11, new CraftIngredient(37, 1, 0)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 13, new CraftIngredient(38, 1, 2)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 12, new CraftIngredient(38, 1, 1)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 7, new CraftIngredient(38, 1, 6)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 7, new CraftIngredient(38, 1, 8)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 7, new CraftIngredient(38, 1, 3)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			// Ingredients with nonzero metadata, such as 351:8 here, set check_metadata to true
			// automatically.
			AddCraftRecipe(351, 7, new CraftIngredient(351, 1, 8), new CraftIngredient(351, 1, ColorCountLastIndex)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			// Here the second ingredient asks for two of 351:15; the Size argument comes before
			// Metadata in the CraftIngredient constructor.
			AddCraftRecipe(351, 7, new CraftIngredient(351, 1, 0), new CraftIngredient(351, 2, ColorCountLastIndex)).ResultSize(3).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 9, new CraftIngredient(38, 1, 7)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 14, new CraftIngredient(38, 1, 5)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 14, new CraftIngredient(351, 1, 1), new CraftIngredient(351, 1, 11)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 5, new CraftIngredient(351, 1, 1), new CraftIngredient(351, 1, 4)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 6, new CraftIngredient(351, 1, 2), new CraftIngredient(351, 1, 4)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 8, new CraftIngredient(351, 1, 0), new CraftIngredient(351, 1, ColorCountLastIndex)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 10, new CraftIngredient(351, 1, 2), new CraftIngredient(351, 1, ColorCountLastIndex)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 9, new CraftIngredient(351, 1, 1), new CraftIngredient(351, 1, ColorCountLastIndex)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 12, new CraftIngredient(351, 1, 4), new CraftIngredient(351, 1, ColorCountLastIndex)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 13, new CraftIngredient(351, 1, 9), new CraftIngredient(351, 1, 5)).ResultSize(2).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			// Three ingredients, the last asking for two of 351:1, with a chained amount of 4.
			AddCraftRecipe(351, 13, new CraftIngredient(351, 1, 4), new CraftIngredient(351, 1, ColorCountLastIndex), new CraftIngredient(351, 2, 1)).ResultSize(4).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(351, 13, new CraftIngredient(351, 1, 4), new CraftIngredient(351, 1, 9), new CraftIngredient(351, 1, 1)).ResultSize(3).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			// The ingredient metadata is 0, so the flag comes only from the chained call, while
			// the next three recipes get it automatically from metadata 1 to 3.
			AddCraftRecipe(53, new CraftIngredient(5, 6)).CheckMetadata();
			AddCraftRecipe(134, new CraftIngredient(5, 6, 1));
			AddCraftRecipe(135, new CraftIngredient(5, 6, 2));
			AddCraftRecipe(136, new CraftIngredient(5, 6, 3));

			AddCraftRecipe(114, new CraftIngredient(112, 6));

			AddCraftRecipe(35, new CraftIngredient(287, 4));
			
			AddCraftRecipe(24, new CraftIngredient(12, 4)).Inventory();
			
			AddCraftRecipe(48, new CraftIngredient(4, 1), new CraftIngredient(106, 1));
			// Result 98 appears three times, with result metadata 0, 1 and 3; only the result
			// metadata tells these entries apart.
			AddCraftRecipe(98, new CraftIngredient(1, 4)).ResultSize(4).CheckMetadata();
			AddCraftRecipe(98, 1, new CraftIngredient(98, 1), new CraftIngredient(106, 1));
			// Uses one ingredient entry asking for two of 44:5.
			AddCraftRecipe(98, 3, new CraftIngredient(44, 2, 5));

			AddCraftRecipe(139, new CraftIngredient(4, 6)).ResultSize(6);
			AddCraftRecipe(139, 1, new CraftIngredient(48, 6)).ResultSize(6);
			
			AddCraftRecipe(128, new CraftIngredient(24, 6));
			
			AddCraftRecipe(67, new CraftIngredient(4, 6));
			
			AddCraftRecipe(108, new CraftIngredient(45, 6));

			AddCraftRecipe(109, new CraftIngredient(98, 6));
			
			// The literal 0 is an int, so this call binds to the metadata overload. The resulting
			// metadata is the same as calling the params overload.
			AddCraftRecipe(44, 0, new CraftIngredient(1, 3)).ResultSize(6);
			AddCraftRecipe(44, 1, new CraftIngredient(12, 3)).ResultSize(6);
			AddCraftRecipe(44, 3, new CraftIngredient(4, 3)).ResultSize(6);
			AddCraftRecipe(44, 4, new CraftIngredient(45, 3)).ResultSize(6);
			AddCraftRecipe(44, 5, new CraftIngredient(98, 3)).ResultSize(6);
			
			AddCraftRecipe(101, new CraftIngredient(265, 6)).ResultSize(16);
			
			AddCraftRecipe(118, new CraftIngredient(265, 7));
			
			AddCraftRecipe(80, new CraftIngredient(332, 4)).Inventory();
			
			// Result 3 with metadata 1 is built from two ingredient kinds of two each, with a
			// chained amount of 4.
			AddCraftRecipe(3, 1, new CraftIngredient(3, 2), new CraftIngredient(13, 2)).ResultSize(4).Inventory();
			AddCraftRecipe(179, new CraftIngredient(12, 4, 1)).Inventory();

			AddCraftRecipe(46, new CraftIngredient(289, 5), new CraftIngredient(12, 4));

			AddCraftRecipe(355, new CraftIngredient(35, 3), new CraftIngredient(5, 3));

			// Each call below replaces the default BuildingBlocks category set in AddCraftRecipe
			// through the chained Category call.
			AddCraftRecipe(271, new CraftIngredient(280, 2), new CraftIngredient(5, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(290, new CraftIngredient(280, 2), new CraftIngredient(5, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(269, new CraftIngredient(280, 2), new CraftIngredient(5, 1)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(270, new CraftIngredient(280, 2), new CraftIngredient(5, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(268, new CraftIngredient(280, 1), new CraftIngredient(5, 2)).Category(pCraftingRecipeCategory.Instrumental);
			// Chains Category, ResultSize and Inventory on one recipe; the calls are chained onto
			// the returned recipe after it has already been added to the list.
			AddCraftRecipe(50, new CraftIngredient(280, 1), new CraftIngredient(263, 1)).ResultSize(4).Category(pCraftingRecipeCategory.Instrumental).Inventory();

			AddCraftRecipe(275, new CraftIngredient(280, 2), new CraftIngredient(4, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(291, new CraftIngredient(280, 2), new CraftIngredient(4, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(273, new CraftIngredient(280, 2), new CraftIngredient(4, 1)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(274, new CraftIngredient(280, 2), new CraftIngredient(4, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(272, new CraftIngredient(280, 1), new CraftIngredient(4, 2)).Category(pCraftingRecipeCategory.Instrumental);

			AddCraftRecipe(259, new CraftIngredient(265, 1), new CraftIngredient(318, 1)).ResultSize(4).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(258, new CraftIngredient(280, 2), new CraftIngredient(265, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(292, new CraftIngredient(280, 2), new CraftIngredient(265, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(256, new CraftIngredient(280, 2), new CraftIngredient(265, 1)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(257, new CraftIngredient(280, 2), new CraftIngredient(265, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(267, new CraftIngredient(280, 1), new CraftIngredient(265, 2)).Category(pCraftingRecipeCategory.Instrumental);

			AddCraftRecipe(359, new CraftIngredient(265, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(325, new CraftIngredient(265, 3)).Category(pCraftingRecipeCategory.Instrumental);

			AddCraftRecipe(286, new CraftIngredient(280, 2), new CraftIngredient(266, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(294, new CraftIngredient(280, 2), new CraftIngredient(266, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(284, new CraftIngredient(280, 2), new CraftIngredient(266, 1)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(285, new CraftIngredient(280, 2), new CraftIngredient(266, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(283, new CraftIngredient(280, 1), new CraftIngredient(266, 2)).Category(pCraftingRecipeCategory.Instrumental);

			AddCraftRecipe(279, new CraftIngredient(280, 2), new CraftIngredient(264, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(293, new CraftIngredient(280, 2), new CraftIngredient(264, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(277, new CraftIngredient(280, 2), new CraftIngredient(264, 1)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(278, new CraftIngredient(280, 2), new CraftIngredient(264, 3)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(276, new CraftIngredient(280, 1), new CraftIngredient(264, 2)).Category(pCraftingRecipeCategory.Instrumental);
			AddCraftRecipe(261, new CraftIngredient(280, 3), new CraftIngredient(287, 3)).Category(pCraftingRecipeCategory.Instrumental);
			
			AddCraftRecipe(262, new CraftIngredient(318, 1), new CraftIngredient(280, 1), new CraftIngredient(288, 1)).ResultSize(4).Category(pCraftingRecipeCategory.Instrumental);

			AddCraftRecipe(281, new CraftIngredient(5, 1)).ResultSize(4).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(297, new CraftIngredient(296, 3)).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(282, new CraftIngredient(281, 1), new CraftIngredient(40, 1), new CraftIngredient(39, 1)).Inventory().Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(353, new CraftIngredient(338, 1)).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(436, new CraftIngredient(281, 1), new CraftIngredient(434, 6)).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(322, new CraftIngredient(266, 8), new CraftIngredient(260, 1)).Category(pCraftingRecipeCategory.Food);
			// The same result id as the line above, but with result metadata 1 and a different
			// first ingredient.
			AddCraftRecipe(322, 1, new CraftIngredient(41, 8), new CraftIngredient(260, 1)).Category(pCraftingRecipeCategory.Food);

			// Four ingredient entries with result metadata 1; all ingredient metadata are 0, so
			// check_metadata stays false.
			AddCraftRecipe(354, 1, new CraftIngredient(335, 3), new CraftIngredient(353, 2), new CraftIngredient(344, 1), new CraftIngredient(296, 3)).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(357, new CraftIngredient(351, 1, 3), new CraftIngredient(296, 2)).ResultSize(8).Category(pCraftingRecipeCategory.Food);

			AddCraftRecipe(379, new CraftIngredient(369, 1), new CraftIngredient(4, 3)).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(374, new CraftIngredient(20, 3)).ResultSize(3).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(377, new CraftIngredient(369, 1)).ResultSize(2).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(396, new CraftIngredient(391, 1), new CraftIngredient(371, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(105, new CraftIngredient(360, 1), new CraftIngredient(371, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(378, new CraftIngredient(377, 1), new CraftIngredient(341, 1)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(376, new CraftIngredient(353, 1), new CraftIngredient(375, 1), new CraftIngredient(39, 1)).Category(pCraftingRecipeCategory.CraftingMaterials);

			// Paired recipes: nine 296 make one 170, and the next line turns one 170 back into 296
			// with a chained amount of 9.
			AddCraftRecipe(170, new CraftIngredient(296, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(296, new CraftIngredient(170, 1)).ResultSize(9).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(266, new CraftIngredient(371, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(371, new CraftIngredient(266, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(334, new CraftIngredient(415, 4)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(264, new CraftIngredient(57, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(42, new CraftIngredient(265, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(265, new CraftIngredient(42, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(266, new CraftIngredient(41, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(89, new CraftIngredient(348, 4)).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(41, new CraftIngredient(266, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(57, new CraftIngredient(264, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(165, new CraftIngredient(341, 9)).Category(pCraftingRecipeCategory.CraftingMaterials);
			AddCraftRecipe(341, new CraftIngredient(165, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);

			AddCraftRecipe(351, 4, new CraftIngredient(22, 1)).ResultSize(9).Inventory().Category(pCraftingRecipeCategory.CraftingMaterials);
			// CraftIngredient(351, 9, 4) reads as id 351, size 9, metadata 4, because the
			// constructor takes size before metadata.
			AddCraftRecipe(22, new CraftIngredient(351, 9, 4)).Category(pCraftingRecipeCategory.CraftingMaterials);

			// The recipes in this block use only the params overload, so every result has metadata
			// 0.
			AddCraftRecipe(301, new CraftIngredient(334, 4)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(299, new CraftIngredient(334, 8)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(298, new CraftIngredient(334, 5)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(300, new CraftIngredient(334, 6)).Category(pCraftingRecipeCategory.WeaponArmor);

			AddCraftRecipe(309, new CraftIngredient(265, 4)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(307, new CraftIngredient(265, 8)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(306, new CraftIngredient(265, 5)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(308, new CraftIngredient(265, 6)).Category(pCraftingRecipeCategory.WeaponArmor);

			AddCraftRecipe(317, new CraftIngredient(266, 4)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(315, new CraftIngredient(266, 8)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(314, new CraftIngredient(266, 5)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(316, new CraftIngredient(266, 6)).Category(pCraftingRecipeCategory.WeaponArmor);

			AddCraftRecipe(313, new CraftIngredient(264, 4)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(311, new CraftIngredient(264, 8)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(310, new CraftIngredient(264, 5)).Category(pCraftingRecipeCategory.WeaponArmor);
			AddCraftRecipe(312, new CraftIngredient(264, 6)).Category(pCraftingRecipeCategory.WeaponArmor);

			// Furnace recipes have no id and no amount; only the id and metadata of each
			// CraftIngredient are kept.
			AddFurnaceRecipe(new CraftIngredient(319, 1), new CraftIngredient(320, 1));
			AddFurnaceRecipe(new CraftIngredient(363, 1), new CraftIngredient(364, 1));
			AddFurnaceRecipe(new CraftIngredient(365, 1), new CraftIngredient(366, 1));
			AddFurnaceRecipe(new CraftIngredient(411, 1), new CraftIngredient(412, 1));
			AddFurnaceRecipe(new CraftIngredient(392, 1), new CraftIngredient(393, 1));
			AddFurnaceRecipe(new CraftIngredient(423, 1), new CraftIngredient(424, 1));
			AddFurnaceRecipe(new CraftIngredient(15, 1), new CraftIngredient(265, 1));
			AddFurnaceRecipe(new CraftIngredient(14, 1), new CraftIngredient(266, 1));
			AddFurnaceRecipe(new CraftIngredient(12, 1), new CraftIngredient(20, 1));
			AddFurnaceRecipe(new CraftIngredient(4, 1), new CraftIngredient(1, 1));
			AddFurnaceRecipe(new CraftIngredient(337, 1), new CraftIngredient(336, 1));
			AddFurnaceRecipe(new CraftIngredient(82, 1), new CraftIngredient(172, 1));
			// The output carries metadata 2, but the flag passed in is left at its default of
			// false, because furnace metadata checking comes only from the explicit argument and
			// is never derived from metadata.
			AddFurnaceRecipe(new CraftIngredient(98, 1), new CraftIngredient(98, 1, 2));
			AddFurnaceRecipe(new CraftIngredient(56, 1), new CraftIngredient(264, 1));
			AddFurnaceRecipe(new CraftIngredient(16, 1), new CraftIngredient(263, 1));
			AddFurnaceRecipe(new CraftIngredient(17, 1), new CraftIngredient(263, 1));
			// These four calls pass true, which is stored as ingredient_requires_metadata.
			AddFurnaceRecipe(new CraftIngredient(21, 1), new CraftIngredient(351, 1, 4), true);
			AddFurnaceRecipe(new CraftIngredient(81, 1), new CraftIngredient(351, 1, 2), true);
			AddFurnaceRecipe(new CraftIngredient(349, 1), new CraftIngredient(350, 1), true);
			// The ingredient 349:1 and the output 350:1 both carry metadata 1, and true is passed
			// for metadata checking.
			AddFurnaceRecipe(new CraftIngredient(349, 1, 1), new CraftIngredient(350, 1, 1), true);
		}

		/// <summary>
		/// Assigned in the constructor; the protected setter lets derived types replace the list.
		/// </summary>
		public List<pCraftingRecipe> CraftRecipes { get; protected set; }

		/// <summary>
		/// Filled only by AddFurnaceRecipe in the order of the constructor's calls.
		/// </summary>
		public List<pFurnaceRecipe> FurnaceRecipes { get; protected set; }

		/// <summary>
		/// Builds one crafting recipe, appends it to CraftRecipes and returns it for chaining. The
		/// recipe id is the list count before the append, so ids run 0, 1, 2 and so on in call
		/// order, and inserting a call shifts every later id. The defaults are category
		/// BuildingBlocks and requires_workbench true, and the chained calls in the constructor are
		/// the only place that alters them.
		/// </summary>
		protected pCraftingRecipe AddCraftRecipe(short id, int metadata, params CraftIngredient[] ingredients)
		{
			// The result stack is created with 1 in the same argument slot where ingredients pass
			// their Size, so any other output amount has to come from calls made afterwards.
			var result = EventServiceFactory.CreatePItemStack(id, metadata, 1, 0);

			var pRecipe = new pCraftingRecipe
			{
				id = CraftRecipes.Count,
				category = pCraftingRecipeCategory.BuildingBlocks,
				result = result,
				requires_workbench = true
			};

			// Only ingredient metadata affects this flag; the result's metadata does not. For
			// example, result 44:3 built from ingredient 4:0 gets false.
			var checkMetadata = false;

			// An empty ingredient array adds no ingredients and leaves check_metadata false.
			for (int i = 0; i < ingredients.Length; i++)
			{
				var ingredient = ingredients[i];
				// One nonzero metadata is enough to set the flag for the whole recipe. With 351:0
				// and 351:15, the second ingredient sets it.
				if (ingredient.Metadata != 0)
				{
					checkMetadata = true;
				}

				// Each CraftIngredient becomes its own stack, even if another ingredient in the
				// same call has the same id.
				pRecipe.ingredients.Add(EventServiceFactory.CreatePItemStack(ingredient.Id, ingredient.Metadata, (int) ingredient.Size, 0));
			}

			pRecipe.check_metadata = checkMetadata;

			// The recipe is appended before it is returned, so the chained calls act on a recipe
			// that is already in the list.
			CraftRecipes.Add(pRecipe);

			return pRecipe;
		}

		/// <summary>
		/// Shortcut for result metadata 0. Overload resolution sends a call here only when the
		/// second argument is a CraftIngredient rather than an int.
		/// </summary>
		protected pCraftingRecipe AddCraftRecipe(short id, params CraftIngredient[] ingredients)
		{
			return AddCraftRecipe(id, 0, ingredients);
		}

		/// <summary>
		/// Builds a one-input, one-output furnace entry. The Size of both CraftIngredients is
		/// ignored, and checkMetadata is stored as given, without looking at any metadata.
		/// </summary>
		protected pFurnaceRecipe AddFurnaceRecipe(CraftIngredient ingredient, CraftIngredient resultFurnace,
			bool checkMetadata = false)
		{
			// The CraftIngredient fields are copied value by value into new pItem objects, so
			// nothing links the recipe back to the CraftIngredient structs.
			var pRecipe = new pFurnaceRecipe
			{
				result = new pItem
				{
					type = resultFurnace.Id,
					metadata = resultFurnace.Metadata
				},
				ingredient = new pItem
				{
					type = ingredient.Id,
					metadata = ingredient.Metadata
				},
				ingredient_requires_metadata = checkMetadata
			};

			// Furnace recipes are only appended; unlike crafting recipes, they get no id derived
			// from the list count.
			FurnaceRecipes.Add(pRecipe);

			return pRecipe;
		}

		/// <summary>
		/// Immutable description of an item used as an ingredient or output. The default struct
		/// value, with Id, Size and Metadata all 0, never reaches the helpers here because every
		/// instance is built through the constructor.
		/// </summary>
		protected struct CraftIngredient
		{
			public readonly int Id;
			public readonly int Metadata;
			public readonly int Size;
			
			/// <summary>
			/// The parameter order is id, size, metadata, which differs from the field order, so
			/// CraftIngredient(5, 4, 1) means id 5, four items, metadata 1. Omitting arguments
			/// gives size 1 and metadata 0.
			/// </summary>
			public CraftIngredient(int id, int size = 1, int metadata = 0)
			{
				this.Id = id;
				this.Size = size;
				this.Metadata = metadata;
			}
		}
	}
}
