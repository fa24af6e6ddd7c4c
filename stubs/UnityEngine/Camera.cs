// Part of the engine stand-in (UnityEngine): a camera; draws nothing but does the projection math.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine {
	public class Camera : Behaviour {
		public delegate void CameraCallback (Camera cam);

		public static CameraCallback onPreRender;
		public static CameraCallback onPostRender;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect (0f, 0f, 1f, 1f);
		public float depth { get; set; }
		/// <summary>
		/// Held only: nothing is drawn here, so cullingMask, backgroundColor, clearFlags and
		/// targetTexture change no output, unlike in Unity, where they decide what the camera
		/// renders and where.
		/// </summary>
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color (0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// <summary>
		/// Scales rect by Screen.width and Screen.height even when targetTexture is set, whereas
		/// Unity uses the target texture's size then, so pixelRect, aspect and every screen-point
		/// conversion differ here for a camera that renders into a texture.
		/// </summary>
		public Rect pixelRect {
			get {
				Rect r = rect;
				return new Rect (r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}

		public float aspect {
			get {
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		// The enabled camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera c in Enabled ())
					if (c.CompareTag ("MainCamera"))
						return c;
				return null;
			}
		}

		public static Camera[] allCameras { get { return Enabled ().ToArray (); } }
		public static int allCamerasCount { get { return Enabled ().Count; } }

		static List<Camera> Enabled ()
		{
			List<Camera> list = new List<Camera> ();
			foreach (Object o in EngineLoop.FindLiveObjects (typeof (Camera))) {
				Camera c = (Camera)o;
				if (c.enabled)
					list.Add (c);
			}
			list.Sort ((a, b) => a.depth.CompareTo (b.depth));
			return list;
		}

		// Half extents of the view at distance 1 (perspective) or of the view box (orthographic).
		Vector2 HalfSize (float distance)
		{
			if (orthographic)
				return new Vector2 (orthographicSize * aspect, orthographicSize);
			float h = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2f) * distance;
			return new Vector2 (h * aspect, h);
		}

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize (orthographic ? 1f : local.z);
			if (half.x == 0f || half.y == 0f)
				return new Vector3 (0.5f, 0.5f, local.z);
			return new Vector3 (local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			Vector2 half = HalfSize (position.z);
			Vector3 local = new Vector3 ((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint (WorldToViewportPoint (position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint (ScreenToViewportPoint (position)); }

		public Vector3 ViewportToScreenPoint (Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3 (r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint (Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3 ((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Ray ViewportPointToRay (Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
			if (orthographic)
				return new Ray (near, transform.forward);
			return new Ray (near, near - transform.position);
		}

		public Ray ScreenPointToRay (Vector3 position) { return ViewportPointToRay (ScreenToViewportPoint (position)); }
	}
}
