/*
 * Bootstraps the scene. Awake spawns the UI root prefab, builds the injection kernel from five
 * modules and bridges Unity events to the resolved event service. Start then resolves Application;
 * Unity calls Start only after every Awake, so the kernel is ready by then.
 */
using System;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Ninject;
using Planet.Facade;
using Planet.Controller.Game;
using Planet.Service;
using Planet.Service.Store;

namespace Planet {
	public class InjectionRoot : MonoBehaviour  {

		public InjectionRoot () {
		}


		void Awake () {
			DebugTimer.Start ("Awake");

			var instantiateRoot = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/UI Root")) as GameObject;
			// Instantiate gives the copy a "(Clone)" suffix; renaming keeps it findable under the
			// prefab's name.
			instantiateRoot.name = "UI Root";
			ToastManager.Instance.BoundToObject("Prefabs/UI Root/Canvas");

			ImmersiveModeEnabler.HideNavigationBar ();

			// Must run before any Kernel.Get below.
			UnityInjector.Initialize(
				new UnityModule(), 
				new LateBoundModule(),
				new PlanetModule(),
				new SingleplayerModule(),
				new BenchmarkModule()
			);

			IUnityEventService mainService = UnityInjector.Kernel.Get<IUnityEventService>();
			GameObject scripts = GameObject.Find("Scripts") ?? new GameObject("Scripts");
			UnityEventBridge bridge = scripts.AddComponent<UnityEventBridge>();
			bridge.SetWrapping(mainService);

		}

		public void Start ()
		{
			UnityInjector.Kernel.Get<Application>();
		}
	}
}
