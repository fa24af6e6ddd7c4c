using System.Text.RegularExpressions;
using Xunit;

namespace Planet.Tests {
	public class SurvivalJobTests {
		const string NewWorld =
			"wait 60\n" +
			"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
			"wait 30\n" +
			"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
			"tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
			"type \"UI Root/MainMenu/CreateNewGame/TextInput\" Alpha\n" +
			"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n";

		// Stats: once in a new survival world the player's updates (effects, health, the server's breathing and
		// hunger) come one stat at a time, and the HUD keeps full life and full hunger.
		[Fact]
		public void A_new_survival_world_shows_full_life_and_hunger ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), NewWorld +
				"wait 400\n" +
				"show UI Root/Game/HUD");

			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/life-full").Count);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/eat-full").Count);
		}

		// Mobs: the world's generator brings mobs near the player, and their AI runs without failing.
		[Fact]
		public void Mobs_appear_in_a_survival_world ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), NewWorld +
				"wait 2100\n" +
				"show Entities/Mobs");

			Assert.Matches ("Entities/Mobs\n  \\w+", output.Replace ("\r", ""));
			Assert.DoesNotContain ("StackOverflow", output);
			Assert.DoesNotContain ("Type is not available", output);
		}
	}
}
