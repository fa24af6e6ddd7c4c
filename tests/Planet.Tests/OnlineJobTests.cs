using System.IO;
using System.Linq;
using Xunit;

namespace Planet.Tests {
	public class OnlineJobTests {
		// Job 22: in a world, MediaShare asks to sign in to Facebook, the screenshot window opens, a message is
		// typed and Post (once for the publish permission, once to send) keeps the photo and its message.
		[Fact]
		public void A_screenshot_is_shared_with_a_message ()
		{
			string data = PlayerRunner.NewDataDir ();
			string output = PlayerRunner.Run (data,
				"wait 60\n" +
				"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
				"wait 30\n" +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/5\n" +
				"wait 10\n" +
				"tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
				"wait 10\n" +
				"type \"UI Root/MainMenu/CreateNewGame/TextInput\" w1\n" +
				"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n" +
				"wait 120\n" +
				"tap UI Root/Game/HUD/MediaShare/ActionButton\n" +
				"wait 5\n" +
				"tap UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
				"wait 10\n" +
				"show UI Root/ModalWindowsPanel/ScreenshotWindow\n" +
				"type \"UI Root/ModalWindowsPanel/ScreenshotWindow/TextInput\" Look at my house\n" +
				"tap UI Root/ModalWindowsPanel/ScreenshotWindow/PositiveButton\n" +
				"wait 5\n" +
				"tap UI Root/ModalWindowsPanel/ScreenshotWindow/PositiveButton\n" +
				"wait 5\n" +
				"show UI Root/ModalWindowsPanel");

			Assert.Contains ("[UILabel text=\"Post\"]", output);
			string[] photos = Directory.GetFiles (Path.Combine (data, "Facebook", "photos"), "*.png");
			Assert.Single (photos);
			Assert.Equal (new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, File.ReadAllBytes (photos[0]).Take (4));
			Assert.Equal ("Look at my house", File.ReadAllText (Path.ChangeExtension (photos[0], ".txt")));
			Assert.DoesNotContain ("ScreenshotWindow", output.Substring (output.LastIndexOf ("UI Root/ModalWindowsPanel")));
		}
	}
}
