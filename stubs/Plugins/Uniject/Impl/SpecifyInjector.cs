// Part of the Uniject stand-in: fills a testable component's [Specify] fields and properties from its object's children.
using System;
using System.Reflection;
using Ninject;
using Ninject.Parameters;
using UnityEngine;
using Uniject.Extensions;

namespace Uniject.Impl {
	internal static class SpecifyInjector {
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The engine's generic component methods, called with the member's type.
		static readonly MethodInfo GetComponent = typeof (GameObject).GetMethod ("GetComponent", Type.EmptyTypes);
		static readonly MethodInfo AddComponent = typeof (GameObject).GetMethod ("AddComponent", Type.EmptyTypes);
		static readonly MethodInfo GetComponentsInChildren = typeof (GameObject).GetMethod ("GetComponentsInChildren", new[] { typeof (bool) });

		/// <summary>Base classes first, then each derived class, as their constructors would run.</summary>
		internal static void Fill (TestableComponent component, TestableGameObject obj)
		{
			GameObject gameObject = ((UnityGameObject)obj).obj;
			Type type = component.GetType ();
			FillDeclared (type, component, gameObject);
		}

		static void FillDeclared (Type type, TestableComponent component, GameObject gameObject)
		{
			if (type == typeof (TestableComponent))
				return;
			FillDeclared (type.BaseType, component, gameObject);
			foreach (FieldInfo field in type.GetFields (Declared)) {
				SpecifyAttribute specify = Specified (field);
				if (specify != null)
					field.SetValue (component, Resolve (field.FieldType, gameObject, specify.Path));
			}
			foreach (PropertyInfo property in type.GetProperties (Declared)) {
				SpecifyAttribute specify = Specified (property);
				if (specify != null && property.CanWrite)
					property.SetValue (component, Resolve (property.PropertyType, gameObject, specify.Path), null);
			}
		}

		static object Call (MethodInfo method, Type type, GameObject target, params object[] arguments)
		{
			return method.MakeGenericMethod (type).Invoke (target, arguments);
		}

		static SpecifyAttribute Specified (MemberInfo member)
		{
			return (SpecifyAttribute)Attribute.GetCustomAttribute (member, typeof (SpecifyAttribute), false);
		}

		/// <summary>
		/// The components of that type under target. When there are none, one is added to target,
		/// as for a single component; widgets are not, since a row of widgets is laid out by its
		/// children's names and a blank object holds none.
		/// </summary>
		static Array ComponentsOrCreate (Type elementType, GameObject target)
		{
			Array found = (Array)Call (GetComponentsInChildren, elementType, target, true);
			if (found.Length > 0 || elementType.IsAbstract || typeof (UIWidget).IsAssignableFrom (elementType))
				return found;
			Array made = Array.CreateInstance (elementType, 1);
			made.SetValue (Call (AddComponent, elementType, target), 0);
			return made;
		}

		/// <summary>
		/// A button or input made for a blank object comes with what NGUI's own button and input
		/// hold: a sprite and a box collider on the object, and a button its child "Label" with
		/// the label (an input takes its "Label" child itself).
		/// </summary>
		static void AddControlParts (Type type, GameObject target)
		{
			bool button = typeof (UIButton).IsAssignableFrom (type);
			if (!button && !typeof (UIInput).IsAssignableFrom (type))
				return;
			if (target.GetComponent<UISprite> () == null)
				target.AddComponent<UISprite> ();
			if (target.GetComponent<Collider> () == null)
				target.AddComponent<BoxCollider> ();
			if (button && target.GetComponentInChildren<UILabel> (true) == null)
				SceneObjects.ChildOrCreate (target, "Label").AddComponent<UILabel> ();
		}

		/// <summary>
		/// What a [Specify] member of that type gets from the child at path: the object, its transform,
		/// its component (added when missing), the components of that type under it (see
		/// ComponentsOrCreate), or a testable
		/// component built by the kernel on that child.
		/// </summary>
		static object Resolve (Type type, GameObject gameObject, string path)
		{
			GameObject target = string.IsNullOrEmpty (path) ? gameObject : SceneObjects.ChildOrCreate (gameObject, path);
			if (type == typeof (GameObject))
				return target;
			if (type == typeof (TestableGameObject))
				return new UnityGameObject (target);
			if (type.IsArray && typeof (Component).IsAssignableFrom (type.GetElementType ()))
				return ComponentsOrCreate (type.GetElementType (), target);
			if (typeof (Component).IsAssignableFrom (type)) {
				object component = Call (GetComponent, type, target);
				if (component == null && !type.IsAbstract) {
					AddControlParts (type, target);
					component = Call (AddComponent, type, target);
				}
				return component;
			}
			UnityGameObject child = new UnityGameObject (target);
			return UnityInjector.Kernel.Get (type, new TypeMatchingConstructorArgument (typeof (TestableGameObject), (context, t) => child));
		}
	}
}
