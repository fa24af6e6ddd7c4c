// Part of the Uniject stand-in: TestableGameObject over an engine GameObject.
using UnityEngine;

namespace Uniject.Impl {
	public class UnityGameObject : TestableGameObject {
		/// <summary>The engine object.</summary>
		public readonly GameObject obj;

		readonly UnityTransform _transform;
		bool _destroyRequested;

		public UnityGameObject (GameObject obj)
		{
			this.obj = obj;
			_transform = new UnityTransform (obj);
		}

		public override ITransform Transform {
			get { return _transform; }
		}

		public override string name {
			get { return obj.name; }
			set { obj.name = value; }
		}

		public override int layer {
			get { return obj.layer; }
			set { obj.layer = value; }
		}

		public override bool activeSelf {
			get { return obj.activeSelf; }
		}

		public override bool destroyed {
			get { return _destroyRequested || obj == null; }
		}

		public override void SetActive (bool active)
		{
			obj.SetActive (active);
		}

		public override void Destroy ()
		{
			_destroyRequested = true;
			Object.Destroy (obj);
		}

		internal override void Register (TestableComponent component)
		{
			TestableComponentHost host = obj.GetComponent<TestableComponentHost> ();
			if (host == null)
				host = obj.AddComponent<TestableComponentHost> ();
			host.Add (component);
		}
	}
}
