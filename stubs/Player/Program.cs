// The stand-in player: does the engine's part of starting and running the game: the scene's first object,
// the frame loop paced at Application.targetFrameRate, and commands from standard input (the screen and the fingers).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;
using Debug = UnityEngine.Debug;

namespace Player {
	public static class Program {
		static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string> ();
		static volatile bool s_InputEnded;
		static volatile bool s_EchoLog;
		static readonly Stopwatch s_Clock = Stopwatch.StartNew ();
		static double s_NextFrame;

		// Input held for the coming frames: keys with frames left, and a finger path (one point a frame).
		static readonly Dictionary<KeyCode, int> s_Keys = new Dictionary<KeyCode, int> ();
		// A null point lifts the finger for that frame, so that each touch or drag starts a new one.
		static readonly Queue<Vector2?> s_Finger = new Queue<Vector2?> ();
		static bool s_FingerWasDown;
		static int s_FramesToRun;
		// `wait N PATH`: the object whose coming ends the wait early, and the frames asked for.
		static string s_WaitFor;
		static int s_WaitFrames;
		// A widget held by `press`, and the frames left before it is let go.
		static GameObject s_Pressed;
		static int s_PressFrames, s_PressLength;

		public static int Main (string[] args)
		{
			// --development: a development build, as the engine's Development Build setting makes it.
			EngineLoop.DevelopmentBuild = Array.IndexOf (args, "--development") >= 0;
			EngineLoop.LogWritten += OnLog;
			Thread reader = new Thread (ReadInput) { IsBackground = true, Name = "stdin" };
			reader.Start ();
			CreateScene ();
			while (!EngineLoop.QuitRequested) {
				if (s_WaitFor != null && s_FramesToRun > 0 && Resolve (s_WaitFor) != null)
					s_FramesToRun = 0;
				if (s_WaitFor != null && s_FramesToRun == 0) {
					if (Resolve (s_WaitFor) == null)
						Console.WriteLine ("wait: no active object at " + s_WaitFor + " after " + s_WaitFrames + " frames");
					s_WaitFor = null;
				}
				if (s_FramesToRun > 0 || s_Keys.Count > 0 || s_Finger.Count > 0 || s_Pressed != null) {
					RunFrame ();
					continue;
				}
				string line;
				if (s_Lines.TryDequeue (out line)) {
					if (!Execute (line.Trim ()))
						break;
					continue;
				}
				if (s_InputEnded && s_Lines.IsEmpty)
					break;
				RunFrame ();
			}
			EngineLoop.Shutdown ();
			Console.Out.Flush ();
			Console.Error.Flush ();
			// The game's own worker threads must not keep the process alive, nor hold up its end: under Mono the
			// runtime's shutdown can wait for ever on a worker caught in a lock, so there the process ends at once.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				_exit (0);
			Environment.Exit (0);
			return 0;
		}

		[DllImport ("libc")]
		static extern void _exit (int status);

		static void ReadInput ()
		{
			string line;
			while ((line = Console.In.ReadLine ()) != null)
				s_Lines.Enqueue (line);
			s_InputEnded = true;
		}

		static void CreateScene ()
		{
			Type root = null;
			try {
				root = Assembly.Load ("Planet").GetType ("Planet.InjectionRoot");
			} catch (Exception) {
			}
			if (root == null) {
				Console.WriteLine ("Planet.InjectionRoot is not in the build yet (src/NotBuilt.props still lists it): running the empty scene.");
				return;
			}
			// The scene's first object; the game looks its scripts up under the name "Scripts".
			new GameObject ("Scripts").AddComponent (root);
		}

		static void RunFrame ()
		{
			// Input for this frame: the keys still held and the finger's next point.
			List<KeyCode> held = new List<KeyCode> (s_Keys.Keys);
			foreach (KeyCode k in held) {
				if (--s_Keys[k] <= 0)
					s_Keys.Remove (k);
			}
			Vector2? point = s_Finger.Count > 0 ? s_Finger.Dequeue () : null;
			bool fingerDown = s_FingerWasDown = point.HasValue;
			Vector2 finger = point ?? Vector2.zero;
			EngineLoop.SetInput (held, fingerDown, finger);
			try {
				EngineLoop.Step ();
			} catch (Exception e) {
				PrintException (e.GetType ().FullName + ": " + e.Message, e.StackTrace);
			}
			if (s_FramesToRun > 0)
				s_FramesToRun--;
			if (s_Pressed != null && --s_PressFrames <= 0)
				Release ();
			Pace ();
		}

		// Keeps one frame per 1/targetFrameRate of real time, so worker threads see the same clock.
		static void Pace ()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			int rate = Application.targetFrameRate;
			s_NextFrame += 1.0 / (rate > 0 ? rate : 30);
			if (s_NextFrame < now - 0.25)
				s_NextFrame = now;
			double wait = s_NextFrame - now;
			if (wait > 0)
				Thread.Sleep (TimeSpan.FromSeconds (wait));
		}

		// Runs one command; false to stop.
		static bool Execute (string line)
		{
			if (line.Length == 0 || line.StartsWith ("#"))
				return true;
			string[] words = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring (words[0].Length).Trim ();
			try {
				switch (words[0]) {
				case "quit":
					return false;
				case "wait":
					s_WaitFrames = s_FramesToRun = words.Length > 1 ? Int (words[1]) : 1;
					// `wait N PATH`: runs frames until PATH is active, N at most.
					if (words.Length > 2)
						s_WaitFor = rest.Substring (words[1].Length).Trim ();
					break;
				case "show":
					Show (rest.Length > 0 ? rest : "UI Root");
					break;
				case "tap":
					Tap (rest);
					break;
				case "type":
					TypeText (rest);
					break;
				case "press":
					Press (words);
					break;
				case "set":
					SetValue (rest);
					break;
				case "key":
					Key (words);
					break;
				case "touch":
					LiftFinger ();
					for (int i = 0, n = words.Length > 3 ? Int (words[3]) : 1; i < n; i++)
						s_Finger.Enqueue (new Vector2 (Float (words[1]), Float (words[2])));
					break;
				case "drag":
					Drag (words);
					break;
				case "log":
					s_EchoLog = words.Length > 1 && words[1] == "on";
					break;
				default:
					Console.WriteLine ("unknown command: " + line);
					break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException) {
				Console.WriteLine ("bad command: " + line);
			}
			return true;
		}

		static int Int (string s) { return int.Parse (s, CultureInfo.InvariantCulture); }
		static float Float (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

		static void Key (string[] words)
		{
			KeyCode key;
			if (words.Length < 2 || !Enum.TryParse (words[1], true, out key)) {
				Console.WriteLine ("key: unknown key " + (words.Length > 1 ? words[1] : ""));
				return;
			}
			s_Keys[key] = words.Length > 2 ? Int (words[2]) : 1;
		}

		static void Drag (string[] words)
		{
			Vector2 from = new Vector2 (Float (words[1]), Float (words[2]));
			Vector2 to = new Vector2 (Float (words[3]), Float (words[4]));
			int n = words.Length > 5 ? Int (words[5]) : 10;
			LiftFinger ();
			for (int i = 0; i < n; i++)
				s_Finger.Enqueue (Vector2.Lerp (from, to, n == 1 ? 1f : (float)i / (n - 1)));
		}

		// A finger still down from the last touch or drag is lifted for one frame first.
		static void LiftFinger ()
		{
			if (s_FingerWasDown)
				s_Finger.Enqueue (null);
		}

		// The object at a scene path; a root's name starts the path.
		static GameObject Find (string path, string command)
		{
			Transform t = Resolve (path);
			if (t == null)
				Console.WriteLine (command + ": no active object at " + path);
			return t != null ? t.gameObject : null;
		}

		// The active object at a scene path. "Name#N" picks the N-th (from 1) active child of that name, where
		// several siblings share it.
		static Transform Resolve (string path)
		{
			int hash = path.IndexOf ('#');
			if (hash < 0)
				return EngineLoop.FindByPath (path);
			int start = path.LastIndexOf ('/', hash);
			Transform t = start < 0 ? null : EngineLoop.FindByPath (path.Substring (0, start));
			foreach (string part in path.Substring (start + 1).Split ('/')) {
				int mark = part.LastIndexOf ('#'), n;
				string name = part;
				if (mark >= 0 && int.TryParse (part.Substring (mark + 1), out n))
					name = part.Substring (0, mark);
				else
					n = 1;
				Transform found = null;
				if (t != null)
					foreach (Transform child in t)
						if (child.name == name && child.gameObject.activeInHierarchy && --n == 0) {
							found = child;
							break;
						}
				t = found;
			}
			return t;
		}

		static void Show (string path)
		{
			GameObject go = Find (path, "show");
			if (go == null)
				return;
			StringBuilder sb = new StringBuilder ();
			Print (go, path.TrimEnd ('/'), 0, sb, !path.StartsWith ("UI Root"));
			Console.Write (sb.ToString ());
		}

		// In the world (outside UI Root), each object right under the path shows where it stands.
		static void Print (GameObject go, string label, int depth, StringBuilder sb, bool world = false)
		{
			sb.Append (' ', depth * 2).Append (label);
			if (world && depth == 1)
				sb.Append (" at ").Append (go.transform.position);
			foreach (Component c in go.GetComponents<Component> ())
				AppendWidget (c, sb);
			sb.Append ('\n');
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Print (child.gameObject, child.name, depth + 1, sb, world);
		}

		// A widget is a component with a public text, spriteName, value or uvRect (a texture's part of its
		// atlas); enabled shows for it too.
		static void AppendWidget (Component c, StringBuilder sb)
		{
			string text = Property (c, "text"), sprite = Property (c, "spriteName"), value = Property (c, "value");
			string uv = Property (c, "uvRect");
			if (text == null && sprite == null && value == null && uv == null)
				return;
			sb.Append (" [").Append (c.GetType ().Name);
			if (text != null)
				sb.Append (" text=\"").Append (text.Replace ("\n", "\\n")).Append ('"');
			if (sprite != null)
				sb.Append (" sprite=").Append (sprite);
			if (value != null && value != text)
				sb.Append (" value=").Append (value);
			if (uv != null)
				sb.Append (" uv=").Append (uv);
			if (Property (c, "enabled") == "False")
				sb.Append (" disabled");
			sb.Append (']');
		}

		static string Property (object target, string name)
		{
			PropertyInfo p = target.GetType ().GetProperty (name, BindingFlags.Public | BindingFlags.Instance);
			if (p == null || !p.CanRead || p.GetIndexParameters ().Length > 0)
				return null;
			try {
				object v = p.GetValue (target, null);
				return v == null ? "" : Convert.ToString (v, CultureInfo.InvariantCulture);
			} catch (Exception) {
				return null;
			}
		}

		static void Tap (string path)
		{
			GameObject go = Find (path, "tap");
			if (go == null)
				return;
			if (!HasMethod (go, "OnClick")) {
				Console.WriteLine ("tap: nothing at " + path + " answers OnClick");
				return;
			}
			go.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// `press PATH [N]`: NGUI's press on the widget, OnPress(true), N frames (default 1), OnPress(false), then
		// OnClick when the press was short (under a second), as UICamera sends them. The path may be "quoted".
		static void Press (string[] words)
		{
			int n = 1;
			int last = words.Length;
			if (last > 2 && int.TryParse (words[last - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				last--;
			else
				n = 1;
			string path = string.Join (" ", words, 1, last - 1).Trim ('"');
			GameObject go = Find (path, "press");
			if (go == null)
				return;
			go.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
			s_Pressed = go;
			s_PressFrames = s_PressLength = Math.Max (1, n);
		}

		static void Release ()
		{
			GameObject go = s_Pressed;
			s_Pressed = null;
			if (go == null)
				return;
			go.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
			int rate = Application.targetFrameRate;
			if (go != null && s_PressLength < (rate > 0 ? rate : 30))
				go.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// `set PATH VALUE`: moves a slider or progress bar there to VALUE as a drag would: its float `value` is set,
		// which raises its onChange. On an input field it sets the text without submitting it.
		static void SetValue (string rest)
		{
			int space = rest.LastIndexOf (' ');
			GameObject go = space > 0 ? Find (rest.Substring (0, space).Trim ().Trim ('"'), "set") : null;
			if (go == null)
				return;
			string value = rest.Substring (space + 1);
			foreach (Component c in go.GetComponents<Component> ()) {
				PropertyInfo p = c.GetType ().GetProperty ("value", BindingFlags.Public | BindingFlags.Instance);
				if (p == null || !p.CanWrite || (p.PropertyType != typeof (float) && p.PropertyType != typeof (string)))
					continue;
				try {
					p.SetValue (c, p.PropertyType == typeof (float) ? (object) Float (value) : value, null);
				} catch (TargetInvocationException e) {
					Debug.LogException (e.InnerException ?? e);
				}
				return;
			}
			Console.WriteLine ("set: no slider, bar or input with a value at " + rest.Substring (0, space));
		}

		static bool HasMethod (GameObject go, string name)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour> ())
				for (Type t = mb.GetType (); t != null && t != typeof (MonoBehaviour); t = t.BaseType)
					if (t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
						return true;
			return false;
		}

		// `type PATH TEXT`: the path is "quoted" or the longest run of words naming an active object. Sets the
		// string `value` of the input component there, then calls its Submit if it has one.
		static void TypeText (string rest)
		{
			string path = null, text = "";
			if (rest.StartsWith ("\"")) {
				int end = rest.IndexOf ('"', 1);
				if (end > 0) {
					path = rest.Substring (1, end - 1);
					text = rest.Substring (end + 1).Trim ();
				}
			} else {
				for (int i = rest.Length; i > 0; i = rest.LastIndexOf (' ', i - 1)) {
					if (Resolve (rest.Substring (0, i)) != null) {
						path = rest.Substring (0, i);
						text = rest.Substring (i).Trim ();
						break;
					}
				}
			}
			GameObject go = path == null ? null : Find (path, "type");
			if (go == null) {
				if (path == null)
					Console.WriteLine ("type: no active object at the start of " + rest);
				return;
			}
			foreach (Component c in go.GetComponents<Component> ()) {
				PropertyInfo p = c.GetType ().GetProperty ("value", BindingFlags.Public | BindingFlags.Instance);
				if (p == null || !p.CanWrite || p.PropertyType != typeof (string))
					continue;
				try {
					p.SetValue (c, text, null);
					MethodInfo submit = c.GetType ().GetMethod ("Submit", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (submit != null)
						submit.Invoke (c, null);
				} catch (TargetInvocationException e) {
					Debug.LogException (e.InnerException ?? e);
				}
				return;
			}
			Console.WriteLine ("type: no input with a text value at " + path);
		}

		static void OnLog (string message, string stackTrace, LogType type)
		{
			if (type == LogType.Exception) {
				PrintException (message, stackTrace);
				return;
			}
			if (!s_EchoLog)
				return;
			string prefix = type == LogType.Log ? "" : type + ": ";
			Console.WriteLine ("[log] " + prefix + message);
		}

		static void PrintException (string message, string stackTrace)
		{
			Console.Error.WriteLine (message);
			if (!string.IsNullOrEmpty (stackTrace))
				Console.Error.WriteLine (stackTrace);
		}
	}
}
