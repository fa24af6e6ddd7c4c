using Xunit;

namespace Planet.Tests {
	public class StartJobTests {
		// The start job: the game starts, the unreachable servers bring up the lost-connection dialog, and its
		// Offline button leads to the main menu with its six game modes.
		[Fact]
		public void The_game_starts_and_goes_offline_to_the_main_menu ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (),
				"wait 1800 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"show UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow\n" +
				"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"wait 900 UI Root/MainMenu/MainMenu/Select/List/Items\n" +
				"show UI Root/MainMenu/MainMenu/Select/List/Items");

			string dialog = output.Replace ("\r", "");
			Assert.Contains ("\n  MessageLabel [UILabel text=\"ErrorConnection2\"]\n", dialog);
			Assert.Contains ("\n  NegativeButton [UISprite sprite=]\n    Label [UILabel text=\"Offline\"]\n", dialog);
			Assert.DoesNotContain ("no active object", dialog);
			foreach (string mode in new[] { "Survival", "OwnedRooms", "CreativeRentable", "CreativeRenewable", "SingleplayerSurvival", "SingleplayerCreative" })
				Assert.Contains ("[UILabel text=\"" + mode + "\"]", output);
		}
	}
}
