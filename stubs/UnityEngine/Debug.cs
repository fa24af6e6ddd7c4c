// Part of the engine stand-in (UnityEngine): the game's log (to Application's log events and the player).
using System;
using System.Diagnostics;
using UnityEngine.Internal;

namespace UnityEngine {
	public static class Debug {
		public static bool isDebugBuild { get { return EngineLoop.DevelopmentBuild; } }

		public static void Log (object message) { Write (LogType.Log, message); }
		/// <summary>
		/// The context object is dropped here and in the other context overloads; in Unity it links
		/// the message to that object in the Editor.
		/// </summary>
		public static void Log (object message, Object context) { Write (LogType.Log, message); }
		public static void LogWarning (object message) { Write (LogType.Warning, message); }
		public static void LogWarning (object message, Object context) { Write (LogType.Warning, message); }
		public static void LogError (object message) { Write (LogType.Error, message); }
		public static void LogError (object message, Object context) { Write (LogType.Error, message); }

		public static void LogException (Exception exception) { LogException (exception, null); }

		public static void LogException (Exception exception, Object context)
		{
			string message = exception.GetType ().FullName + ": " + exception.Message;
			string stack = exception.StackTrace ?? "";
			for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
				stack += "\nRethrow as " + inner.GetType ().FullName + ": " + inner.Message + "\n" + inner.StackTrace;
			Application.WriteLog (message, stack, LogType.Exception);
		}

		static void Write (LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString ();
			Application.WriteLog (text, new StackTrace (2, true).ToString (), type);
		}
	}
}
