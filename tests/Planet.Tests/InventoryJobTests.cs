using Xunit;

namespace Planet.Tests {
	public class InventoryJobTests {
		const string Toolbox = "UI Root/Game/Toolbox";
		const string Craft = Toolbox + "/CraftWindow/BackgroundInner";

		// The toolbox in a new survival world: the hotbar is shown, its button opens the inventory, an
		// empty hotbar slot can be picked, and the recipe list fills again when the craft window opens
		// a second time.
		[Fact]
		public void The_inventory_opens_and_the_recipe_list_fills_twice ()
		{
			string openCraft =
				"tap " + Toolbox + "/Hotbar/InnerBackground/ShowInventoryButton\nwait 5\n" +
				"tap " + Toolbox + "/SurvivalInventoryWindow/BackgroundInner/Buttons/CraftButton\nwait 5\n";
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), PlayerRunner.NewWorld (4) + "wait 300\n" +
				"tap " + Toolbox + "/Hotbar/InnerBackground/0003/BackgroundSprite\nwait 5\n" +
				openCraft +
				"tap " + Craft + "/TopStrip/CloseButton\nwait 5\n" +
				openCraft +
				"show " + Craft + "/RecipesList/Items\n" +
				"tap " + Craft + "/RecipesList/Items/2\nwait 5\n" +
				"show " + Craft + "/Description");

			Assert.DoesNotContain ("NullReferenceException", output);
			Assert.Contains ("\n  2 [UISprite", output);
			Assert.Contains ("Label [UILabel text=\"Workbench\"]", output);
		}
	}
}
