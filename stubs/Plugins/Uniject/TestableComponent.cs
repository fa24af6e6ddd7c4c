// Part of the Uniject stand-in: the base of the game's views and controllers that live on a game object.
using Uniject.Impl;

namespace Uniject {
	public abstract class TestableComponent : ITestableComponent {
		/// <summary>
		/// Fills the [Specify] fields and properties of the derived class before its constructor body
		/// runs, so that body can use them.
		/// </summary>
		protected TestableComponent (TestableGameObject obj)
		{
			Obj = obj;
			if (obj == null)
				return;
			obj.Register (this);
			SpecifyInjector.Fill (this, obj);
		}

		public TestableGameObject Obj { get; private set; }

		/// <summary>Whether the object is active; setting it shows or hides the object.</summary>
		public virtual bool Enabled {
			get { return Obj.activeSelf; }
			set { Obj.SetActive (value); }
		}

		/// <summary>Called when the engine destroys the object.</summary>
		public virtual void OnDestroy ()
		{
		}
	}
}
