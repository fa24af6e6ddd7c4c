// Part of the Uniject stand-in: the IUnityEventService that UnityEventBridge feeds from the engine.
using System;

namespace Uniject.Impl {
	internal sealed class UnityEventService : IUnityEventService {
		public event Action Update;

		public event Action LateUpdate;

		public event Action<bool> ApplicationFocus;

		public event Action<bool> ApplicationPause;

		public event Action ApplicationQuit;

		internal void OnUpdate ()
		{
			Action handler = Update;
			if (handler != null)
				handler ();
		}

		internal void OnLateUpdate ()
		{
			Action handler = LateUpdate;
			if (handler != null)
				handler ();
		}

		internal void OnApplicationFocus (bool focused)
		{
			Action<bool> handler = ApplicationFocus;
			if (handler != null)
				handler (focused);
		}

		internal void OnApplicationPause (bool paused)
		{
			Action<bool> handler = ApplicationPause;
			if (handler != null)
				handler (paused);
		}

		internal void OnApplicationQuit ()
		{
			Action handler = ApplicationQuit;
			if (handler != null)
				handler ();
		}
	}
}
