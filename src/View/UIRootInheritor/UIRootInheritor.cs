/*
 * Acts as the UI root and exposes its own transform, plus the first Camera and UICamera found on
 * it or its children, each looked up once and then cached.
 */
using UnityEngine;

namespace Planet.View.UIRootInheritor
{
	public class UIRootInheritor : UIRoot, IUIRootInheritor
	{
		private Camera _camera;
		private UICamera _uiCamera;

		public Transform Transform
		{
			get { return transform; }
		}
		public Camera Camera
		{
			get { return _camera ?? (_camera = GetComponentInChildren<Camera>()); }
		}
		public UICamera UICamera
		{
			get { return _uiCamera ?? (_uiCamera = GetComponentInChildren<UICamera>()); }
		}
	}
}
