// Part of the Uniject stand-in: the engine script on a game object that tells its testable components when it is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace Uniject.Impl {
	internal sealed class TestableComponentHost : MonoBehaviour {
		// Not copied by Instantiate: a copy of the object has none of the original's components.
		List<TestableComponent> _components;

		internal void Add (TestableComponent component)
		{
			if (_components == null)
				_components = new List<TestableComponent> ();
			_components.Add (component);
		}

		void OnDestroy ()
		{
			if (_components == null)
				return;
			foreach (TestableComponent component in _components.ToArray ())
				component.OnDestroy ();
			_components = null;
		}
	}
}
