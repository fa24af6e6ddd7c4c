// Part of the Uniject stand-in: the engine script on a game object that tells its testable components when it is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace Uniject.Impl {
	internal sealed class TestableComponentHost : MonoBehaviour {
		readonly List<TestableComponent> _components = new List<TestableComponent> ();

		internal void Add (TestableComponent component)
		{
			_components.Add (component);
		}

		void OnDestroy ()
		{
			foreach (TestableComponent component in _components.ToArray ())
				component.OnDestroy ();
			_components.Clear ();
		}
	}
}
