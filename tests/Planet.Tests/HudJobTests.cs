using Xunit;

namespace Planet.Tests {
	public class HudJobTests {
		const string Options = "UI Root/Shared/Options";

		// The HUD's extras: in a development build (the player's --development) the server selection screen comes
		// up; with the loopback's closed port 1 in its fields, Start meets the lost-connection dialog, whose Offline
		// button leads to the main menu. There the FPS option is turned on, and in a new survival world the HUD shows
		// the frame rate and the development build's debug panel its frame rate and task counts.
		[Fact]
		public void The_fps_label_and_the_debug_panel_show_in_a_world ()
		{
			var select = new System.Text.StringBuilder ("wait 1800 UI Root/MainMenu/SelectServer/List/ScrollView/Container/Prefab(Clone)#4/Input\n");
			for (int row = 1; row <= 4; row++)
				select.Append ("set UI Root/MainMenu/SelectServer/List/ScrollView/Container/Prefab(Clone)#").Append (row).Append ("/Input 127.0.0.1:1\n");
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), select +
				"tap UI Root/MainMenu/SelectServer/StartButton\n" +
				"wait 1800 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"wait 900 UI Root/MainMenu/MainMenu/Buttons/Options\n" +
				"tap UI Root/MainMenu/MainMenu/Buttons/Options\n" +
				"wait 900 " + Options + "/GroupsButtons/Background/Table/GraphicsAndSoundGroupButton\n" +
				"tap " + Options + "/GroupsButtons/Background/Table/GraphicsAndSoundGroupButton\n" +
				"wait 900 " + Options + "/Groups/Panel/GraphicsAndSoundGroup/EnableFPS\n" +
				"tap " + Options + "/Groups/Panel/GraphicsAndSoundGroup/EnableFPS\nwait 5\n" +
				// Back on the menu, which takes a tap on a game mode 0.3 s after it shows.
				"tap " + Options + "/BackButton\nwait 900 UI Root/MainMenu/MainMenu\nwait 30\n" +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
				"tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
				"type \"UI Root/MainMenu/CreateNewGame/TextInput\" Alpha\n" +
				"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n" + PlayerRunner.WorldLoaded +
				"wait 900 UI Root/Game/HUD/FPS\n" +
				"show UI Root/Game/HUD/FPS\n" +
				"show UI Root/Game/Toolbox/DebugPanel", "--development").Replace ("\r", "");

			Assert.Matches ("HUD/FPS .*\n  Label \\[UILabel text=\"FPS: \\d+\"\\]\n", output);
			Assert.Matches ("\n  FPSLabel \\[UILabel text=\"FPS: \\d+\\.\\d\"\\]\n", output);
			Assert.Matches ("\n  ThreadsLabel \\[UILabel text=\"Tasks: \\d+(, \\d+){5}\"\\]\n", output);
		}
	}
}
