/*
 * Holds an entity's components both in a list and in a dictionary keyed by the concrete type's
 * simple Name. The dictionary gives exact-type lookups without a scan. Queries by interface or
 * base type fall back to scanning the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Components
{
	public abstract class Compositor : ICompositor
	{
		protected readonly Dictionary<string, IComponent> Cache = new Dictionary<string, IComponent>();
		protected readonly List<IComponent> Components = new List<IComponent>();

		protected Compositor(IComponent[] components)
		{
			foreach (var component in components)
			{
				AddComponent(component);
			}
		}

		public virtual void AddComponent<T>(T component) where T : IComponent
		{
			Components.Add(component);
			// Dictionary.Add throws if a component whose type has the same Name is already cached.
			Cache.Add(component.GetType().Name, component);
		}

		public virtual bool Contains<T>()
		{
			return Cache.ContainsKey(typeof (T).Name);
		}

		public virtual bool Contains(IComponent component)
		{
			// True when the same object is cached under its type name, or when any stored
			// component's type is the given component's type or a base of it.
			return Cache.ContainsKey(component.GetType().Name) && Cache[component.GetType().Name].Equals(component) ||
			       Components.Any(component1 => component1.GetType().IsInstanceOfType(component));
		}

		public virtual T GetComponent<T>()
		{
			var result = default(T);
			var typeName = typeof (T).Name;
			if (Cache.ContainsKey(typeName))
			{
				result = (T) Cache[typeName];
			}
			else
			{
				// The loop does not break, so with several matches the last one in the list is
				// returned, and default(T) is returned when none match.
				foreach (var component in Components)
				{
					if (component is T)
					{
						result = (T) component;
					}
				}
			}
			return result;
		}

		public virtual List<T> GetComponents<T>()
		{
			var result = new List<T>();
			foreach (var component in Components)
			{
				if (component is T)
				{
					result.Add((T) component);
				}
			}
			return result;
		}

		public virtual void RemoveComponent<T>(T component) where T : IComponent
		{
			var typeName = component.GetType().Name;
			if (Cache.ContainsKey(typeName))
			{
				Components.Remove(component);
				Cache.Remove(typeName);
			}
		}

		public virtual void RemoveComponent(Type type)
		{
			var typeName = type.Name;
			if (Cache.ContainsKey(typeName))
			{
				Components.Remove(Cache[typeName]);
				Cache.Remove(typeName);
			}
			else
			{
				IComponent tmpRemoveComponent = null;
				foreach (var component in Components)
				{
					// Matches a component that is an instance of type, or whose own type is a base
					// of type; only the last match is removed.
					if (type.IsInstanceOfType(component) || component.GetType().IsAssignableFrom(type))
					{
						tmpRemoveComponent = component;
					}
				}
				if (tmpRemoveComponent != null)
				{
					Components.Remove(tmpRemoveComponent);
					Cache.Remove(tmpRemoveComponent.GetType().Name);
				}
			}
		}
	}
}
