using System.Collections.Generic;
using System.IO;
using LibNbt.Tags;
using Xunit;

namespace Planet.Tests {
	public class InventoryJobTests {
		const string Toolbox = "UI Root/Game/Toolbox";
		const string Craft = Toolbox + "/CraftWindow/BackgroundInner";
		const string Slot = Toolbox + "/Hotbar/InnerBackground/0000";
		const string Inventory = Toolbox + "/SurvivalInventoryWindow/BackgroundInner/Palette/Panel/Grid";

		// Crafting: a survival world saved with one oak log in the first hotbar slot. An empty hotbar slot can be
		// picked, the inventory's craft window fills its recipe list again when it opens a second time, the planks
		// recipe takes the log and gives four planks, and asked again with no log left it gives nothing. A long press on
		// the planks' slot of the inventory window drops them: the slot is empty, and the planks do not come back while
		// their pick-up lock lasts.
		[Fact]
		public void A_log_crafts_into_four_planks_and_no_log_crafts_nothing ()
		{
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (4) + SurvivalJobTests.LeaveWorld);
			SurvivalJobTests.EditLevel (Path.Combine (data, "Saved", "Survival", "Alpha"), file => {
				var inventory = file.Query<NbtList> ("//Data/Player/Inventory").Tags;
				inventory.Clear ();
				inventory.Add (new NbtCompound (null, new List<NbtTag> {
					new NbtByte ("Slot", 0), new NbtByte ("HotkeySlot", 0),
					new NbtShort ("Id", 17), new NbtByte ("Count", 1), new NbtShort ("Damage", 0)
				}));
			});

			string openCraft =
				"tap " + Toolbox + "/Hotbar/InnerBackground/ShowInventoryButton\n" +
				"wait 900 " + Toolbox + "/SurvivalInventoryWindow/BackgroundInner/Buttons/CraftButton\n" +
				"tap " + Toolbox + "/SurvivalInventoryWindow/BackgroundInner/Buttons/CraftButton\n";
			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld + PlayerRunner.WorldLoaded +
				"show " + Slot + "\n" +
				"tap " + Toolbox + "/Hotbar/InnerBackground/0003/BackgroundSprite\nwait 5\n" +
				openCraft +
				"wait 900 " + Craft + "/TopStrip/CloseButton\n" +
				"tap " + Craft + "/TopStrip/CloseButton\nwait 5\n" +
				openCraft +
				"wait 900 " + Craft + "/RecipesList/Items/54\n" +
				"tap " + Craft + "/RecipesList/Items/54\nwait 5\n" +
				"show " + Craft + "/Description\n" +
				"tap " + Craft + "/CraftButton\nwait 10\n" +
				"show " + Slot + "\n" +
				"tap " + Craft + "/CraftButton\nwait 10\n" +
				"show " + Slot + "\n" +
				"tap " + Craft + "/TopStrip/CloseButton\nwait 30 " + Toolbox + "/Hotbar/InnerBackground/ShowInventoryButton\n" +
				"tap " + Toolbox + "/Hotbar/InnerBackground/ShowInventoryButton\nwait 900 " + Inventory + "/Slot0/BackgroundSprite\n" +
				"press " + Inventory + "/Slot0/BackgroundSprite 150\nwait 10 " + Inventory + "/Slot0\n" +
				"show " + Inventory + "/Slot0");

			// The slot's icon is a cell of Atlases/Blocks.txt: tree_side (0.9375, 0.375) a log's, wood (0.25, 0.40625) planks'.
			string[] slot = output.Replace ("\r", "").Split (new[] { Slot + "\n" }, System.StringSplitOptions.None);
			Assert.DoesNotContain ("NullReferenceException", output);
			Assert.Equal (4, slot.Length);
			Assert.Contains ("uv=(x:0.94, y:0.38,", slot[1]);
			Assert.Contains ("CountLabel [UILabel text=\"\" disabled]", slot[1]);
			Assert.Contains ("Label [UILabel text=\"Wooden planks\"]", slot[1]);
			foreach (string crafted in new[] { slot[2], slot[3] }) {
				Assert.DoesNotContain ("uv=(x:0.94, y:0.38,", crafted);
				Assert.Contains ("uv=(x:0.25, y:0.41,", crafted);
				Assert.Contains ("CountLabel [UILabel text=\"4\"]", crafted);
			}
			string[] dropped = output.Replace ("\r", "").Split (new[] { Inventory + "/Slot0\n" }, System.StringSplitOptions.None);
			Assert.Equal (2, dropped.Length);
			Assert.DoesNotMatch ("uv=\\(x:0.25, y:0.41,[^)]*\\)\\]", dropped[1]);
			Assert.DoesNotContain ("CountLabel [UILabel text=\"4\"]", dropped[1]);
		}
	}
}
