// Part of the Uniject stand-in: the engine's frame and application events, for objects that are not engine scripts.
using System;

namespace Uniject.Impl {
	public interface IUnityEventService {
		event Action Update;

		event Action LateUpdate;

		event Action<bool> ApplicationFocus;

		event Action<bool> ApplicationPause;

		event Action ApplicationQuit;
	}
}
