using Xunit;

namespace Planet.Tests {
	public class HudJobTests {
		// The HUD job: in a new singleplayer survival world the HUD becomes ready (hotbar, stat bars) without an
		// exception, and the hearts and hunger rows show their values.
		[Fact]
		public void A_survival_world_s_hud_becomes_ready_with_its_stat_bars ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (),
				"wait 60\n" +
				"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"wait 30\n" +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
				"tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
				"type \"UI Root/MainMenu/CreateNewGame/TextInput\" Alpha\n" +
				"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n" +
				"wait 300\n" +
				"show UI Root/Game/HUD");

			Assert.DoesNotContain ("HUDControllerOnReady", output);
			Assert.Contains ("9 [UISprite sprite=Survival/life-full]", output);
			Assert.Contains ("9 [UISprite sprite=Survival/eat-full]", output);
		}
	}
}
