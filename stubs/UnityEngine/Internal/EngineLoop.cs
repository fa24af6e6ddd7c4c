// Part of the engine stand-in (UnityEngine): the runtime behind it, i.e. the scene's objects and the frame loop.
// Public only for the stand-in player (stubs/Player), which runs the frames and feeds the input; the game never calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Internal {
	public static class EngineLoop {
		sealed class Invocation {
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public bool Cancelled;
		}

		sealed class PendingDestroy {
			public Object Target;
			public float Time;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour> ();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine> ();
		static readonly List<Invocation> s_Invokes = new List<Invocation> ();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy> ();
		// Objects whose OnDisable/OnDestroy are running: a Destroy from inside them does nothing more.
		static readonly HashSet<Object> s_Destroying = new HashSet<Object> ();

		/// <summary>Set by Application.Quit; the player stops when it sees it.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Set by the player's --development: Debug.isDebugBuild answers it.</summary>
		public static bool DevelopmentBuild { get; set; }

		/// <summary>Each line of the game's log (message, stack trace, type), as Debug writes it.</summary>
		public static event Action<string, string, LogType> LogWritten;

		/// <summary>Runs one frame: Start, Update, coroutines, Invoke, LateUpdate, end of frame, destruction.</summary>
		public static void Step ()
		{
			Time.BeginFrame ();
			Input.BeginFrame ();
			MonoBehaviour[] behaviours = s_Behaviours.ToArray ();
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled)
					continue;
				mb.m_Started = true;
				IEnumerator routine = Messages.Call (mb, "Start") as IEnumerator;
				if (routine != null && !mb.m_Destroyed)
					StartCoroutine (mb, routine);
			}
			CallEach (behaviours, "FixedUpdate");
			CallEach (behaviours, "Update");
			RunCoroutines (false);
			RunInvokes ();
			CallEach (behaviours, "LateUpdate");
			RunDestroys ();
			Render ();
			RunCoroutines (true);
			RunDestroys ();
			s_Behaviours.RemoveAll (b => b.m_Destroyed);
			s_Coroutines.RemoveAll (c => c.m_Done);
			PlayerPrefs.SaveIfChanged ();
		}

		/// <summary>Ends the run: OnApplicationQuit to every script, then the saved preferences are written.</summary>
		public static void Shutdown ()
		{
			CallEach (s_Behaviours.ToArray (), "OnApplicationQuit", false);
			try {
				PlayerPrefs.Save ();
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}

		/// <summary>What is held down from the next frame on: keys, and one finger (or mouse button 0) at a screen point.</summary>
		public static void SetInput (IEnumerable<KeyCode> keys, bool fingerDown, Vector2 finger)
		{
			Input.SetNextFrame (keys, fingerDown, finger);
		}

		/// <summary>The active object at a path of names ("A/B/C"; a leading '/' makes the first a root).</summary>
		public static Transform FindByPath (string path)
		{
			string trimmed = path.TrimStart ('/');
			int slash = trimmed.IndexOf ('/');
			string first = slash < 0 ? trimmed : trimmed.Substring (0, slash);
			string rest = slash < 0 ? "" : trimmed.Substring (slash + 1);
			foreach (GameObject go in s_Objects.ToArray ()) {
				if (go.m_Destroyed || go.name != first || !go.activeInHierarchy)
					continue;
				// A path that starts with '/' names a root; a plain name or path may start anywhere.
				if (path.StartsWith ("/") && go.transform.parent != null)
					continue;
				Transform t = rest.Length == 0 ? go.transform : go.transform.Find (rest, false);
				if (t != null && t.gameObject.activeInHierarchy)
					return t;
			}
			return null;
		}

		internal static void Log (string message, string stackTrace, LogType type)
		{
			Action<string, string, LogType> handler = LogWritten;
			if (handler != null)
				handler (message, stackTrace, type);
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			foreach (GameObject go in s_Objects.ToArray ())
				if (!go.m_Destroyed)
					yield return go;
		}

		internal static void RegisterGameObject (GameObject go) { s_Objects.Add (go); }

		// Active scene objects and components of that type, for FindObjectOfType.
		internal static IEnumerable<Object> FindLiveObjects (Type type)
		{
			foreach (GameObject go in SceneObjects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType (go)) {
					yield return go;
					continue;
				}
				foreach (Component c in go.m_Components.ToArray ())
					if (!c.m_Destroyed && type.IsInstanceOfType (c))
						yield return c;
			}
		}

		// A component was added with AddComponent: Awake and OnEnable if its object is active.
		internal static void ComponentAdded (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.m_InScene)
				return;
			s_Behaviours.Add (mb);
			if (!c.gameObject.activeInHierarchy)
				return;
			Wake (mb);
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Enable (mb);
		}

		// A fresh clone: its scripts are registered, then woken in hierarchy order.
		internal static void TreeAdded (GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray ())
				ComponentAdded (c);
			foreach (Transform child in go.transform.m_Children.ToArray ())
				TreeAdded (child.gameObject);
		}

		static void Wake (MonoBehaviour mb)
		{
			if (mb.m_Awoken)
				return;
			mb.m_Awoken = true;
			Messages.Call (mb, "Awake");
		}

		// The object's activeSelf or parent changed: wake, enable or disable the scripts below it.
		internal static void ActiveChanged (GameObject go, bool wasActive)
		{
			if (!go.m_InScene || go.activeInHierarchy == wasActive)
				return;
			SetTreeActive (go, !wasActive);
		}

		static void SetTreeActive (GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				if (active) {
					Wake (mb);
					if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
						Enable (mb);
				} else {
					if (mb.m_Enabled && mb.m_Awoken)
						Messages.Call (mb, "OnDisable");
					StopAllCoroutines (mb);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray ())
				if (child.gameObject.activeSelf && !child.m_Destroyed)
					SetTreeActive (child.gameObject, active);
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || b.gameObject == null || !b.gameObject.m_InScene || !b.gameObject.activeInHierarchy)
				return;
			Wake (mb);
			if (mb.m_Enabled)
				Enable (mb);
			else
				Messages.Call (mb, "OnDisable");
		}

		// OnEnable; a behaviour enabled during a frame is updated from the next frame on, as in the engine.
		static void Enable (MonoBehaviour mb)
		{
			mb.m_EnabledFrame = Time.frameCount;
			Messages.Call (mb, "OnEnable");
		}

		// Nothing is drawn; each enabled camera still announces its render to Camera.onPreRender/onPostRender.
		static void Render ()
		{
			foreach (Camera cam in Camera.allCameras) {
				try {
					if (Camera.onPreRender != null)
						Camera.onPreRender (cam);
					if (Camera.onPostRender != null)
						Camera.onPostRender (cam);
				} catch (Exception e) {
					Debug.LogException (e, cam);
				}
			}
		}

		static void CallEach (MonoBehaviour[] behaviours, string method, bool activeOnly = true, object arg = null)
		{
			foreach (MonoBehaviour mb in behaviours) {
				if (mb.m_Destroyed || (activeOnly && (!mb.m_Started || !mb.isActiveAndEnabled || mb.m_EnabledFrame == Time.frameCount)))
					continue;
				System.Reflection.MethodInfo m = Messages.Find (mb.GetType (), method);
				if (m != null)
					Messages.Invoke (mb, m, arg);
			}
		}

		/// <summary>The application loses or gets back the focus: OnApplicationFocus to every script.</summary>
		internal static void Focus (bool focused)
		{
			CallEach (s_Behaviours.ToArray (), "OnApplicationFocus", false, focused);
		}

		// --- Coroutines ---

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine (owner, routine);
			s_Coroutines.Add (c);
			Advance (c);
			return c;
		}

		// Steps the coroutine until it waits for something or ends.
		static void Advance (Coroutine c)
		{
			c.m_ResumeTime = -1f;
			c.m_EndOfFrame = false;
			c.m_WaitCoroutine = null;
			c.m_WaitOperation = null;
			while (!c.m_Done) {
				if (c.m_Stack.Count == 0) {
					c.m_Done = true;
					return;
				}
				IEnumerator top = c.m_Stack.Peek ();
				bool moved;
				try {
					moved = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e, c.m_Owner);
					c.m_Done = true;
					return;
				}
				if (c.m_Done)
					return;
				if (!moved) {
					c.m_Stack.Pop ();
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds) {
					c.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
					return;
				}
				if (y is WaitForEndOfFrame) {
					c.m_EndOfFrame = true;
					return;
				}
				Coroutine other = y as Coroutine;
				if (other != null) {
					if (other.m_Done)
						continue;
					c.m_WaitCoroutine = other;
					return;
				}
				AsyncOperation op = y as AsyncOperation;
				if (op != null) {
					if (op.isDone)
						continue;
					c.m_WaitOperation = op;
					return;
				}
				IEnumerator nested = y as IEnumerator;
				if (nested != null) {
					c.m_Stack.Push (nested);
					continue;
				}
				// null, WaitForFixedUpdate, a number, a waiting custom instruction: the next frame.
				c.m_ResumeFrame = Time.frameCount + 1;
				return;
			}
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray ()) {
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed) {
					c.m_Done = true;
					continue;
				}
				bool ready;
				if (endOfFrame || c.m_EndOfFrame)
					ready = endOfFrame && c.m_EndOfFrame;
				else if (c.m_WaitCoroutine != null)
					ready = c.m_WaitCoroutine.m_Done;
				else if (c.m_WaitOperation != null)
					ready = c.m_WaitOperation.isDone;
				else if (c.m_ResumeTime >= 0f)
					ready = Time.time >= c.m_ResumeTime;
				else
					ready = Time.frameCount >= c.m_ResumeFrame;
				if (ready)
					Advance (c);
			}
		}

		internal static void StopAllCoroutines (MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner)
					c.m_Done = true;
		}

		// --- Invoke ---

		internal static void AddInvoke (MonoBehaviour owner, string method, float time)
		{
			s_Invokes.Add (new Invocation { Owner = owner, Method = method, Time = Time.time + time });
		}

		static void CancelInvokes (MonoBehaviour owner)
		{
			foreach (Invocation i in s_Invokes)
				if (i.Owner == (object)owner)
					i.Cancelled = true;
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in s_Invokes.ToArray ()) {
				if (i.Cancelled || i.Owner.m_Destroyed) {
					i.Cancelled = true;
					continue;
				}
				if (Time.time < i.Time || !i.Owner.gameObject.activeInHierarchy)
					continue;
				i.Cancelled = true;
				Messages.Call (i.Owner, i.Method);
			}
			s_Invokes.RemoveAll (i => i.Cancelled);
		}

		// --- Destruction ---

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			s_Destroys.Add (new PendingDestroy { Target = obj, Time = Time.time + delay });
		}

		static void RunDestroys ()
		{
			foreach (PendingDestroy d in s_Destroys.ToArray ()) {
				if (d.Time > Time.time)
					continue;
				s_Destroys.Remove (d);
				DestroyNow (d.Target);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.m_Destroyed || s_Destroying.Contains (obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				bool parentActive = go.transform.parent == null || go.transform.parent.gameObject.activeInHierarchy;
				DestroyTree (go, parentActive);
				go.transform.DetachFromParent ();
				return;
			}
			if (obj is Transform) {
				Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null) {
				DestroyComponent (c, c.gameObject.activeInHierarchy);
				c.gameObject.m_Components.RemoveAll (x => ReferenceEquals (x, c));
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyTree (GameObject go, bool parentActive)
		{
			bool active = parentActive && go.activeSelf;
			s_Destroying.Add (go);
			foreach (Component c in go.m_Components.ToArray ())
				if (!(c is Transform))
					DestroyComponent (c, active);
			foreach (Transform child in go.transform.m_Children.ToArray ())
				DestroyTree (child.gameObject, active);
			go.m_Destroyed = true;
			go.transform.m_Destroyed = true;
			s_Destroying.Remove (go);
			s_Objects.Remove (go);
		}

		static void DestroyComponent (Component c, bool active)
		{
			if (c.m_Destroyed || s_Destroying.Contains (c))
				return;
			s_Destroying.Add (c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.gameObject.m_InScene) {
				if (active && mb.m_Enabled && mb.m_Awoken)
					Messages.Call (mb, "OnDisable");
				if (mb.m_Awoken)
					Messages.Call (mb, "OnDestroy");
				StopAllCoroutines (mb);
				CancelInvokes (mb);
			}
			s_Destroying.Remove (c);
			c.m_Destroyed = true;
		}
	}
}
