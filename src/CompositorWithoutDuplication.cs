/*
 * Compositor that replaces a matching component rather than storing a second one beside it.
 */
using Planet.Service.Singleplayer.Components;
using UnityEngine;

public class CompositorWithoutDuplication : LivingEntityCompositor
{
	public CompositorWithoutDuplication(IComponent[] components) : base(components) {}

	/// <summary>
	/// This override also runs for the constructor's array, because the base constructor calls this
	/// virtual method.
	/// </summary>
	public override void AddComponent<T>(T component)
	{
		if (Contains(component))
		{
			RemoveComponent(component.GetType());
		}
		Components.Add(component);
		Cache.Add(component.GetType().Name, component);
	}
}
