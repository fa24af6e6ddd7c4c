// Part of the Uniject stand-in: the game object a TestableComponent lives on, seen through an interface-like base.
namespace Uniject {
	public abstract class TestableGameObject {
		public abstract ITransform Transform { get; }

		public abstract string name { get; set; }

		public abstract int layer { get; set; }

		public abstract bool activeSelf { get; }

		/// <summary>True once Destroy was asked for or the engine object is gone.</summary>
		public abstract bool destroyed { get; }

		public abstract void SetActive (bool active);

		public abstract void Destroy ();

		// Components built on this object, told when the engine destroys it.
		internal abstract void Register (TestableComponent component);
	}
}
