using System;
using System.IO;
using Planet.Model.Map.Block;
using Planet.Service.ChunkContent;
using Xunit;

namespace Planet.Tests {
	public class TutorialTests {
		// Builds block data from the decoded fields only, without a block set.
		class PlainBlockDataFactory : IBlockDataFactory {
			public BlockData CreateBlockData (byte blockId, byte data, byte skyLight, byte blockLight) { return new BlockData (blockId, data, skyLight, blockLight); }
			public BlockData CreateBlockData (byte blockId) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (byte blockId, byte data) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (Block block, byte data = 0) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (byte blockId, byte data, byte light) { throw new NotSupportedException (); }
		}

		static byte[] Runs (params int[] countAndTdl)
		{
			var stream = new MemoryStream ();
			foreach (int value in countAndTdl)
				stream.Write (BitConverter.GetBytes (value), 0, 4);
			return stream.ToArray ();
		}

		[Fact]
		public void Packed_tdls_runs_fill_the_blocks_in_order_and_must_cover_them_exactly ()
		{
			var blocks = new BlockData[5];
			ChunkContentProvider.UnpackBlocks (Runs (2, 0x0F000000, 3, 0x21030011), blocks, new PlainBlockDataFactory ());
			Assert.Equal (0, blocks[1].Id);
			Assert.Equal (15, blocks[1].SkyLight);
			Assert.Equal (17, blocks[2].Id);
			Assert.Equal (3, blocks[4].Data);
			Assert.Equal (2, blocks[4].BlockLight);
			Assert.Equal (1, blocks[4].SkyLight);

			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (4, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (4, 1, 2, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (5, 1, 0, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (new byte[12], blocks, new PlainBlockDataFactory ()));
		}
	
		const string CraftWindow = "UI Root/Game/Toolbox/TutorialCraftWindow/BackgroundInner/";

		// Picks a recipe in the tutorial's craft window and presses its craft button.
		static string Craft (string recipeId)
		{
			return "tap " + CraftWindow + "RecipesList/Items/" + recipeId + "\nwait 3\ntap " + CraftWindow + "CraftButton\nwait 5\n";
		}

		// The tutorial job: Survival starts the tutorial on its own map; its goals come one after
		// another as the player walks, looks around, jumps, mines the logs, crafts planks, sticks and a
		// workbench, puts the workbench down and crafts a pickaxe at it, and a step that is not asked
		// for (a jump while looking, a workbench before the planks) does not count. Walking through
		// the portal ends the tutorial, without an exception, back at the menu's first dialog.
		[Fact]
		public void Survival_starts_the_tutorial_and_its_goals_follow_the_players_steps ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (),
				PlayerRunner.ToMainMenu +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/0\n" +
				PlayerRunner.WorldLoaded +
				"show UI Root/Game/HUD/Notifications\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 150\n" +
				"wait 30\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				"press UI Root/Game/Controls/BottomRightButtons/3.JumpButton 5\n" +
				"wait 20\n" +
				"press UI Root/Game/Controls/BottomRightButtons/3.JumpButton 5\n" +
				"wait 40\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				"drag 700 400 1200 400 20\n" +
				"wait 30\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				"press UI Root/Game/Controls/BottomRightButtons/3.JumpButton 5\n" +
				"wait 20\n" +
				"press UI Root/Game/Controls/BottomRightButtons/3.JumpButton 5\n" +
				"wait 90\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				// The logs ahead: two at eye height, one lower down, one more a step on.
				"drag 1200 400 700 400 20\n" +
				"touch 640 360 110\n" +
				"wait 20\n" +
				"touch 640 360 110\n" +
				"wait 20\n" +
				"drag 640 400 640 250 10\n" +
				"touch 640 360 110\n" +
				"wait 20\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 20\n" +
				"touch 640 360 110\n" +
				"wait 40\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				"tap UI Root/Game/Toolbox/Hotbar/InnerBackground/ShowInventoryButton\n" +
				"wait 900 UI Root/Game/Toolbox/SurvivalInventoryWindow/BackgroundInner/Buttons/CraftButton\n" +
				"tap UI Root/Game/Toolbox/SurvivalInventoryWindow/BackgroundInner/Buttons/CraftButton\n" +
				"wait 900 " + CraftWindow + "RecipesList/Items/2\n" +
				Craft ("2") + Craft ("54") + Craft ("54") + Craft ("54") + Craft ("54") +
				"wait 20\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				// Eight sticks, the workbench, put on the ground behind; a tap on it opens it for the wooden pickaxe.
				Craft ("18") + Craft ("18") + Craft ("2") +
				"tap UI Root/Game/Toolbox/Hotbar/InnerBackground/0002/BackgroundSprite\n" +
				"wait 5\n" +
				"drag 1100 400 200 400 20\n" +
				"wait 5\n" +
				"drag 640 400 640 250 10\n" +
				"wait 5\n" +
				"touch 640 360 3\n" +
				"wait 20\n" +
				"touch 640 360 3\n" +
				"wait 20\n" +
				"tap " + CraftWindow + "Groups/ToolButton\n" +
				"wait 900 " + CraftWindow + "RecipesList/Items/149\n" +
				Craft ("149") +
				"wait 15\n" +
				"tap " + CraftWindow + "TopStrip/CloseButton\n" +
				"wait 10\n" +
				// Turned east, level, the player walks through the portal of the chunk (x 8, z 12 to 13) and the
				// game ends.
				"drag 900 400 450 400 20\n" +
				"wait 5\n" +
				"drag 640 250 640 550 20\n" +
				"wait 5\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 20\n" +
				"wait 10\n" +
				"drag 700 400 550 400 10\n" +
				"wait 5\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 40\n" +
				"wait 10\n" +
				"show UI Root/Game/HUD/Notifications\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 60\n" +
				"wait 900 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow\n" +
				"show UI Root/ModalWindowsPanel");

			int move = output.IndexOf ("TopLabel [UILabel text=\"MoveGoal\"]");
			int look = output.IndexOf ("TopLabel [UILabel text=\"LookGoal\"]", move + 1);
			int stillLook = output.IndexOf ("TopLabel [UILabel text=\"LookGoal\"]", look + 1);
			int jump = output.IndexOf ("TopLabel [UILabel text=\"JumpGoal\"]", stillLook + 1);
			int mine = output.IndexOf ("TopLabel [UILabel text=\"MineGoal\"]", jump + 1);
			int planks = output.IndexOf ("TopLabel [UILabel text=\"CraftGoal1\"]", mine + 1);
			int sticks = output.IndexOf ("TopLabel [UILabel text=\"CraftGoal2\"]", planks + 1);
			int finish = output.IndexOf ("TopLabel [UILabel text=\"FinishGoal\"]", sticks + 1);
			int menu = output.IndexOf ("ThreeButtonsDialogWindow", finish + 1);
			Assert.True (move >= 0 && look > move && stillLook > look && jump > stillLook && mine > jump && planks > mine && sticks > planks, output);
			Assert.True (finish > sticks && menu > finish, output);
			Assert.DoesNotContain ("NullReferenceException", output);
		}
	}
}
