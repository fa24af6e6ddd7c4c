// Helper of the plug-in stand-ins, standing in for the hidden objects the plug-ins keep in the scene: runs their per-frame work and their callbacks on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins {
	internal class PluginLoop : MonoBehaviour {
		static readonly object s_Gate = new object ();
		static readonly List<Action> s_EveryFrame = new List<Action> ();
		static readonly List<Action> s_Next = new List<Action> ();
		static PluginLoop s_Instance;

		// Runs the action in every frame's Update from the next frame on.
		internal static void EveryFrame (Action action)
		{
			lock (s_Gate)
				s_EveryFrame.Add (action);
			Ensure ();
		}

		// Runs the action once, in the next frame's Update (as an SDK answers a call later, on the main thread).
		internal static void NextFrame (Action action)
		{
			lock (s_Gate)
				s_Next.Add (action);
			Ensure ();
		}

		static void Ensure ()
		{
			lock (s_Gate) {
				if (s_Instance != null)
					return;
				GameObject host = new GameObject ("[Plugins]");
				DontDestroyOnLoad (host);
				s_Instance = host.AddComponent<PluginLoop> ();
			}
		}

		void Update ()
		{
			Action[] everyFrame, next;
			lock (s_Gate) {
				everyFrame = s_EveryFrame.ToArray ();
				next = s_Next.ToArray ();
				s_Next.Clear ();
			}
			foreach (Action action in everyFrame)
				action ();
			foreach (Action action in next)
				action ();
		}
	}
}
