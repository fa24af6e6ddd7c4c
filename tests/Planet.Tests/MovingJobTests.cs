using System;
using System.IO;
using LibNbt;
using LibNbt.Tags;
using Planet.Tools.Map;
using Xunit;

namespace Planet.Tests {
	public class MovingJobTests {
		// The moving job: in a new creative world a drag turns the look east and it stays there, the joystick
		// walks the player that way, and the camera button switches the camera; leaving saves where the player went.
		[Fact]
		public void A_drag_turns_the_look_the_joystick_walks_and_the_camera_button_switches ()
		{
			string data = PlayerRunner.NewDataDir ();
			string output = PlayerRunner.Run (data,
				PlayerRunner.NewWorld (5) +
				"drag 300 400 700 400 20\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 45\n" +
				"wait 60\n" +
				"show UI Root/Game/HUD/PositionInfo/Direction\n" +
				"tap UI Root/Game/HUD/TopButtons/CameraButton\n" +
				SurvivalJobTests.LeaveWorld);

			Assert.Contains ("Direction\n  Label [UILabel text=\"East\"]", output.Replace ("\r", ""));
			Assert.Contains ("ThirdPersonCameraDistance", File.ReadAllText (Path.Combine (data, "PlayerPrefs.txt")));

			var level = new NbtFileProcessor ();
			using (var file = File.OpenRead (Path.Combine (data, "Saved", "Creative", "Alpha", "level.dat")))
				level.LoadFile (file, true, Vector2i.Zero);
			var player = level.NbtFiles [Vector2i.Zero].RootTag.Query<NbtCompound> ("//Data/Player");
			var pos = player.Get<NbtList> ("Pos");
			var spawn = player.Get<NbtList> ("DefaultSpawnPos");
			// East is +x: the walk took the player more than a block that way from the spawn.
			Assert.True (pos.Get<NbtFloat> (0).Value - spawn.Get<NbtFloat> (0).Value > 1f);
		}
	}
}
