using UnityEngine;

namespace Planet.View.UIRootInheritor
{
	/// <summary>
	/// The interface's root: its transform, which windows anchor to, and its camera.
	/// </summary>
	public interface IUIRootInheritor
	{
		Transform Transform { get; }

		Camera Camera { get; }
	}
}
