// Part of the Uniject stand-in: the engine script that forwards its frame and application messages to an IUnityEventService.
using UnityEngine;

namespace Uniject.Impl {
	public class UnityEventBridge : MonoBehaviour {
		UnityEventService _service;

		/// <summary>Starts forwarding to the service the kernel binds for IUnityEventService.</summary>
		public void SetWrapping (IUnityEventService service)
		{
			_service = (UnityEventService)service;
		}

		void Update ()
		{
			if (_service != null)
				_service.OnUpdate ();
		}

		void LateUpdate ()
		{
			if (_service != null)
				_service.OnLateUpdate ();
		}

		void OnApplicationFocus (bool focused)
		{
			if (_service != null)
				_service.OnApplicationFocus (focused);
		}

		void OnApplicationPause (bool paused)
		{
			if (_service != null)
				_service.OnApplicationPause (paused);
		}

		void OnApplicationQuit ()
		{
			if (_service != null)
				_service.OnApplicationQuit ();
		}
	}
}
