// Part of the engine stand-in (UnityEngine): the running application (platform, paths, frame rate, log events).
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine.Internal;

namespace UnityEngine {
	public static class Application {
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		static string s_PersistentDataPath;
		static int s_TargetFrameRate = 30;

		public static event LogCallback logMessageReceivedThreaded;

		// The stand-in runs as a desktop Linux player.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string identifier { get { return "com.planet.client"; } }

		public static int targetFrameRate {
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// A folder of its own: $PLANET_DATA, or ~/.planet when that is not set.
		public static string persistentDataPath {
			get {
				if (s_PersistentDataPath == null) {
					string path = Environment.GetEnvironmentVariable ("PLANET_DATA");
					if (string.IsNullOrEmpty (path))
						path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".planet");
					Directory.CreateDirectory (path);
					s_PersistentDataPath = path;
				}
				return s_PersistentDataPath;
			}
		}

		// Opening a link is the system browser's part; here it is only logged, and the application loses the focus
		// to the browser and gets it back, as when the player comes back from it.
		public static void OpenURL (string url)
		{
			Debug.Log ("Application.OpenURL: " + url);
			EngineLoop.Focus (false);
			EngineLoop.Focus (true);
		}

		public static void Quit ()
		{
			EngineLoop.QuitRequested = true;
		}

		internal static void WriteLog (string message, string stackTrace, LogType type)
		{
			EngineLoop.Log (message, stackTrace, type);
			LogCallback threaded = logMessageReceivedThreaded;
			if (threaded != null)
				threaded (message, stackTrace, type);
		}
	}
}
