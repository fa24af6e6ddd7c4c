using System.IO;
using LibNbt;
using LibNbt.Tags;
using Planet.Tools.Map;
using Xunit;

namespace Planet.Tests {
	public class BlockWindowJobTests {
		const string Furnace = "UI Root/Game/Toolbox/FurnaceWindow/BackgroundInner";

		// Loads the saved survival world and looks down at the ground before the player.
		const string LoadWorld = SurvivalJobTests.LoadWorld + PlayerRunner.WorldLoaded +
			"drag 640 400 640 150 10\n" +
			"wait 5\n";

		const string LeaveWorld =
			"tap " + Furnace + "/TopStrip/CloseButton\n" +
			"wait 900 UI Root/Game/HUD/TopButtons/MenuButton\n" +
			SurvivalJobTests.LeaveWorld;

		// The furnace, put on the flat grass before the player in the known survival world: one of two iron ores put
		// into it stays in it across a new run, where the furnace's first opening, closing and leaving give nothing back
		// to the player.
		[Fact]
		public void A_furnace_keeps_its_input_across_a_new_run ()
		{
			string data = PlayerRunner.NewDataDir ();
			string world = SurvivalJobTests.KnownWorld (data, 4);
			SurvivalJobTests.EditLevel (world, file => {
				var inventory = file.Query<NbtList> ("//Data/Player/Inventory");
				SetSlot ((NbtCompound) inventory[0], 61, 1);
				SetSlot ((NbtCompound) inventory[1], 15, 2);
			});
			// The furnace is put down from the hotbar, opened, and one ore of the (smeltable) list goes in.
			PlayerRunner.Run (data, LoadWorld +
				"tap UI Root/Game/Toolbox/Hotbar/InnerBackground/0000/BackgroundSprite\n" +
				"touch 640 360 3\nwait 20\ntouch 640 360 3\n" +
				"wait 900 " + Furnace + "/Palette/Panel/Grid/Slot0/BackgroundSprite\n" +
				"press " + Furnace + "/Palette/Panel/Grid/Slot0/BackgroundSprite 1\nwait 10\n" +
				LeaveWorld);
			Assert.Equal (1, OreCount (world));

			string output = PlayerRunner.Run (data, LoadWorld +
				"touch 640 360 3\n" +
				"wait 900 " + Furnace + "/RightSection/FurnaceSlots/0000\n" +
				"show " + Furnace + "/RightSection/FurnaceSlots/0000\n" +
				LeaveWorld);

			Assert.Equal (1, OreCount (world));
			string source = output.Replace ("\r", "").Split (new[] { "FurnaceSlots/0000\n" }, System.StringSplitOptions.None)[1];
			Assert.Matches ("^(  .*\n)*    IconTopSprite \\[UITexture uv=\\([^)]*\\)\\]\n", source);
		}

		// The brewing stand, put down the same way: an awkward potion, a spider eye and a blaze powder for fuel go in,
		// and the brew (200 ticks, with no sign on the screen but the bottle) turns the potion into poison.
		[Fact]
		public void A_spider_eye_brews_an_awkward_potion_into_poison ()
		{
			const string Slots = "UI Root/Game/Toolbox/BrewingWindow/BackgroundInner/RightSection/BrewingSlots/";
			const string Palette = "UI Root/Game/Toolbox/BrewingWindow/BackgroundInner/Palette/Panel/Grid/Slot0";
			string data = PlayerRunner.NewDataDir ();
			string world = SurvivalJobTests.KnownWorld (data, 4);
			SurvivalJobTests.EditLevel (world, file => {
				var inventory = file.Query<NbtList> ("//Data/Player/Inventory");
				SetSlot ((NbtCompound) inventory[0], 379, 1);
				SetSlot ((NbtCompound) inventory[1], 373, 1, 16);
				SetSlot ((NbtCompound) inventory[2], 375, 1);
				SetSlot ((NbtCompound) inventory[3], 377, 1);
			});

			string output = PlayerRunner.Run (data, LoadWorld +
				"tap UI Root/Game/Toolbox/Hotbar/InnerBackground/0000/BackgroundSprite\n" +
				"touch 640 360 3\nwait 20\ntouch 640 360 3\n" +
				"wait 900 " + Palette + "\n" +
				"tap " + Slots + "0001/BackgroundSprite\npress " + Palette + "/BackgroundSprite 1\n" +
				"tap " + Slots + "0000/BackgroundSprite\npress " + Palette + "/BackgroundSprite 1\n" +
				"tap " + Slots + "0004/BackgroundSprite\npress " + Palette + "/BackgroundSprite 1\n" +
				"wait 900\n" +
				"tap " + Slots + "0001/BackgroundSprite\n" +
				"show UI Root/Game/Toolbox/BrewingWindow/BackgroundInner/RightSection/Description");

			Assert.Contains ("Label [UILabel text=\"POISON\"]", output);
		}

		static void SetSlot (NbtCompound slot, short id, byte count, short damage = 0)
		{
			slot.Get<NbtShort> ("Id").Value = id;
			slot.Get<NbtByte> ("Count").Value = count;
			slot.Get<NbtShort> ("Damage").Value = damage;
		}

		// The iron ore the player carries, as the world saved it.
		static int OreCount (string world)
		{
			var processor = new NbtFileProcessor ();
			using (var stream = File.OpenRead (Path.Combine (world, "level.dat")))
				processor.LoadFile (stream, true, Vector2i.Zero);
			int count = 0;
			foreach (NbtCompound slot in processor.NbtFiles[Vector2i.Zero].Query<NbtList> ("//Data/Player/Inventory").Tags)
				if (slot.Get<NbtShort> ("Id").Value == 15)
					count += slot.Get<NbtByte> ("Count").Value;
			return count;
		}
	}
}
