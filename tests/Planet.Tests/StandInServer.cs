using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Planet.Tests {
	/// <summary>
	/// Runs a stand-in server on a free loopback port for a test: the multiplayer stand-in (Server.exe), with the
	/// commands that point the game at it on its server selection screen, or the report stand-in (ReportServer.exe),
	/// the HTTP proxy that the player's http_proxy names.
	/// Output holds what the server printed (each message it received and sent, each report it took).
	/// </summary>
	public sealed class StandInServer : IDisposable {
		readonly Process m_Process;
		readonly StringBuilder m_Output = new StringBuilder ();

		public StandInServer (int firstPort = 47100, string program = "Server.exe")
		{
			Port = FreePort (firstPort);
			string exe = Path.Combine (AppDomain.CurrentDomain.BaseDirectory, program);
			bool mono = Type.GetType ("Mono.Runtime") != null;
			var start = new ProcessStartInfo (mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + Port) {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			var listening = new ManualResetEventSlim ();
			m_Process = new Process { StartInfo = start };
			DataReceivedEventHandler append = (sender, e) => {
				if (e.Data == null)
					return;
				lock (m_Output)
					m_Output.AppendLine (e.Data);
				if (e.Data.Contains ("listening on 127.0.0.1:"))
					listening.Set ();
			};
			m_Process.OutputDataReceived += append;
			m_Process.ErrorDataReceived += append;
			m_Process.Start ();
			m_Process.BeginOutputReadLine ();
			m_Process.BeginErrorReadLine ();
			listening.Wait (TimeSpan.FromSeconds (30));
		}

		public int Port { get; private set; }

		public string Output { get { lock (m_Output) return m_Output.ToString (); } }

		// What a user types on the server selection screen (the player's --development): the stand-in's address in
		// each multiplayer mode's field (Survival, OwnedRooms, CreativeRentable, CreativeRenewable), then Start. The
		// login ends with the daily bonus window, which the shop's data brings up over the main menu (or the options'
		// first-time setup); the menu takes a tap on a game mode 0.3 s after it shows.
		public string SelectServer {
			get {
				var commands = new StringBuilder ("wait 1800 UI Root/MainMenu/SelectServer/List/ScrollView/Container/Prefab(Clone)#4/Input\n");
				for (int row = 1; row <= 4; row++)
					commands.Append ("set UI Root/MainMenu/SelectServer/List/ScrollView/Container/Prefab(Clone)#").Append (row)
						.Append ("/Input 127.0.0.1:").Append (Port).Append ('\n');
				return commands.Append ("tap UI Root/MainMenu/SelectServer/StartButton\n" +
					"wait 1800 UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\nwait 30\n").ToString ();
			}
		}

		public void Dispose ()
		{
			if (!m_Process.HasExited)
				m_Process.Kill ();
			m_Process.WaitForExit ();
			m_Process.Dispose ();
		}

		// A port in firstPort to firstPort + 99 that nothing listens on.
		static int FreePort (int firstPort)
		{
			for (int port = firstPort + new Random ().Next (100), tries = 0; tries < 100; tries++, port = firstPort + (port - firstPort + 1) % 100) {
				try {
					var listener = new TcpListener (IPAddress.Loopback, port);
					listener.Start ();
					listener.Stop ();
					return port;
				} catch (SocketException) {
				}
			}
			throw new InvalidOperationException ("no free port from " + firstPort);
		}
	}
}
