// Part of the Uniject stand-in: ITransform over an engine object's transform.
using UnityEngine;

namespace Uniject.Impl {
	public class UnityTransform : ITransform {
		readonly Transform _transform;

		public UnityTransform (GameObject obj)
		{
			_transform = obj.transform;
		}

		public Vector3 Position {
			get { return _transform.position; }
			set { _transform.position = value; }
		}

		public Quaternion Rotation {
			get { return _transform.rotation; }
			set { _transform.rotation = value; }
		}

		public Vector3 LocalPosition {
			get { return _transform.localPosition; }
			set { _transform.localPosition = value; }
		}

		public Quaternion LocalRotation {
			get { return _transform.localRotation; }
			set { _transform.localRotation = value; }
		}

		public Vector3 LocalScale {
			get { return _transform.localScale; }
			set { _transform.localScale = value; }
		}

		public Vector3 Forward {
			get { return _transform.forward; }
		}

		public ITransform Parent {
			get {
				Transform parent = _transform.parent;
				return parent == null ? null : new UnityTransform (parent.gameObject);
			}
			set { _transform.parent = value == null ? null : value.Transform; }
		}

		public Transform Transform {
			get { return _transform; }
		}

		public void LookAt (Vector3 point)
		{
			_transform.LookAt (point);
		}
	}
}
