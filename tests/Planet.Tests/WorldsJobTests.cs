using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Planet.Tests {
	public class WorldsJobTests {
		const string Start =
			PlayerRunner.ToMainMenu +
			"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
			"wait 900 UI Root/MainMenu/Singleplayer/CreateButton\n";

		static string Create (string name)
		{
			return "tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
				"wait 900 UI Root/MainMenu/CreateNewGame/TextInput\n" +
				"type \"UI Root/MainMenu/CreateNewGame/TextInput\" " + name + "\n" +
				"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n" +
				PlayerRunner.WorldLoaded +
				"show UI Root/Game/HUD/PositionInfo/Position\n" +
				"drag 200 400 650 400 10\n" +
				"wait 5\n";
		}

		// The main menu that leaving brings back takes a tap on a game mode 0.3 s after it shows (as in
		// PlayerRunner.ToMainMenu).
		const string Leave = SurvivalJobTests.LeaveWorld + "\nwait 30\n";

		// The worlds job: two survival worlds made, turned to the east and left in one run are both played and saved
		// with their spawn area; at the next start both are listed under their mode, and one loads facing east.
		[Fact]
		public void Worlds_made_in_one_run_are_listed_at_the_next_start_and_load ()
		{
			string data = PlayerRunner.NewDataDir ();
			string first = PlayerRunner.Run (data, Start + Create ("Alpha") + Leave +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
				"wait 900 UI Root/MainMenu/Singleplayer/CreateButton\n" + Create ("Beta") + Leave);

			Assert.Equal (2, Regex.Matches (first, "LabelX").Count);
			Assert.DoesNotContain ("_fileContents.Contents == null", first);
			foreach (string name in new[] { "Alpha", "Beta" })
				Assert.True (Directory.Exists (Path.Combine (data, "Saved", "Survival", name, "region")), name);

			string second = PlayerRunner.Run (data, Start +
				"wait 900 UI Root/MainMenu/Singleplayer/ScrollBar/00001\n" +
				"show UI Root/MainMenu/Singleplayer/ScrollBar\n" +
				"tap UI Root/MainMenu/Singleplayer/ScrollBar/00000\n" +
				PlayerRunner.WorldLoaded +
				"show UI Root/Game/HUD/PositionInfo/Position\n" +
				"show UI Root/Game/HUD/PositionInfo/Direction");

			Assert.Contains ("[UILabel text=\"Alpha\"]", second);
			Assert.Contains ("[UILabel text=\"Beta\"]", second);
			Assert.Equal (2, Regex.Matches (second, "SingleplayerSurvivalMode").Count);
			Assert.Contains ("LabelX", second);
			Assert.Contains ("Direction\n  Label [UILabel text=\"East\"]", second.Replace ("\r", ""));
		}

		// A list item that showed a creative world and is shown again for a survival world shows its difficulty: a
		// survival and a creative world are made, the creative list is opened and left, then the survival list shows.
		[Fact]
		public void A_survival_world_listed_after_a_creative_one_shows_its_difficulty ()
		{
			const string List = "UI Root/MainMenu/Singleplayer/ScrollBar";
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), PlayerRunner.NewWorld (4) + Leave +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/5\n" +
				"wait 900 UI Root/MainMenu/Singleplayer/CreateButton\n" + Create ("Beta") + Leave +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/5\n" +
				"wait 900 " + List + "/00000\n" +
				"tap UI Root/MainMenu/Singleplayer/BackButton\n" +
				"wait 900 UI Root/MainMenu/MainMenu\n" +
				"wait 30\n" +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
				"wait 900 " + List + "/00000\n" +
				"show " + List);

			Assert.Contains ("DifficultyLabel [UILabel text=\"Normal\"]", output);
		}

		// A loaded world keeps the hotbar slot selected before leaving: in a new creative world the fourth slot is
		// tapped, and once the world is left and loaded again that slot alone is framed.
		[Fact]
		public void A_creative_world_loads_with_the_hotbar_slot_it_was_left_with ()
		{
			const string Hotbar = "UI Root/Game/Toolbox/Hotbar/InnerBackground";
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (5) + "tap " + Hotbar + "/0003/BackgroundSprite\n" + SurvivalJobTests.LeaveWorld);

			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld.Replace ("Items/4", "Items/5") +
				PlayerRunner.WorldLoaded +
				"show " + Hotbar);

			var framed = Regex.Matches (output.Replace ("\r", ""), "\n  (\\d{4})\n    FrameSprite \\[UISprite sprite=\\]");
			Assert.True (framed.Count == 1 && framed[0].Groups[1].Value == "0003", output);
		}
	}
}
