using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Planet.Tests {
	/// <summary>
	/// Runs the stand-in player (Player.exe, the game from Planet.InjectionRoot) as a user does: its own data
	/// folder (PLANET_DATA), the commands typed on its standard input, and all it prints (standard output and
	/// error) as the result.
	/// </summary>
	public static class PlayerRunner {
		// What a user types from the start to the main menu: the unreachable servers bring up the lost-connection
		// dialog, whose Offline button leads to the menu. The menu takes a tap on a game mode 0.3 s after it shows (a
		// timer of the game, with no sign on the screen), hence the fixed wait.
		public const string ToMainMenu =
			"wait 1800 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
			"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NegativeButton\n" +
			"wait 30\n";

		// A world is loaded: the HUD, with its menu button, comes once the first chunks are built, and takes input
		// once it is ready, which a timer of the game (150 ms) ends with no sign on the screen.
		public const string WorldLoaded =
			"wait 1800 UI Root/Game/HUD/TopButtons/MenuButton\n" +
			"wait 30\n";

		// ... and on to a new singleplayer world of that name in the menu's mode (4 survival, 5 creative), loaded.
		public static string NewWorld (int mode, string name = "Alpha")
		{
			return ToMainMenu +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/" + mode + "\n" +
				"tap UI Root/MainMenu/Singleplayer/CreateButton\n" +
				"type \"UI Root/MainMenu/CreateNewGame/TextInput\" " + name + "\n" +
				"tap UI Root/MainMenu/CreateNewGame/PositiveButton\n" +
				WorldLoaded;
		}

		public static string NewDataDir ()
		{
			string dir = Path.Combine (Path.GetTempPath (), "planet-test-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (dir);
			return dir;
		}

		public static string Run (string dataDir, string commands, params string[] args)
		{
			return RunWithProxy (null, dataDir, commands, args);
		}

		// ... with its web requests sent through the HTTP proxy at that address (http_proxy), such as the report
		// stand-in's; none when it is null.
		public static string RunWithProxy (string httpProxy, string dataDir, string commands, params string[] args)
		{
			string exe = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
			bool mono = Type.GetType ("Mono.Runtime") != null;
			string arguments = string.Join (" ", args);
			var start = new ProcessStartInfo (mono ? "mono" : exe, mono ? "\"" + exe + "\" " + arguments : arguments) {
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
			};
			start.EnvironmentVariables["PLANET_DATA"] = dataDir;
			if (httpProxy != null)
				start.EnvironmentVariables["http_proxy"] = httpProxy;
			var output = new StringBuilder ();
			using (var process = new Process { StartInfo = start }) {
				DataReceivedEventHandler append = (sender, e) => {
					if (e.Data != null)
						lock (output)
							output.AppendLine (e.Data);
				};
				process.OutputDataReceived += append;
				process.ErrorDataReceived += append;
				process.Start ();
				process.BeginOutputReadLine ();
				process.BeginErrorReadLine ();
				process.StandardInput.Write (commands.Replace ("\r", "") + "\nquit\n");
				process.StandardInput.Close ();
				if (!process.WaitForExit (10 * 60 * 1000))
					process.Kill ();
				process.WaitForExit ();
			}
			lock (output)
				return output.ToString ();
		}
	}
}
