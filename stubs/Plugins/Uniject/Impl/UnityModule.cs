// Part of the Uniject stand-in: binds the engine side: the event service, game objects and [Resource] assets.
using Ninject.Activation;
using Ninject.Modules;
using UnityEngine;
using Uniject.Extensions;
using Uniject.Impl.Resource;

namespace Uniject.Impl {
	public class UnityModule : NinjectModule {
		public override void Load ()
		{
			Bind<IUnityEventService> ().To<UnityEventService> ().InSingletonScope ();

			// A game object parameter gets a new instance of its [Resource] prefab, the scene object at
			// its [Specify] path, or else a new empty object named after the class that asks for it.
			Bind<TestableGameObject> ().ToMethod (ResourceObject).WhenTargetHas<ResourceAttribute> ();
			Bind<TestableGameObject> ().ToMethod (SceneObject).WhenTargetHas<SpecifyAttribute> ();
			Bind<TestableGameObject> ().ToMethod (NewObject);

			Bind<AudioClip> ().ToProvider<ResourceProvider<AudioClip>> ().WhenTargetHas<ResourceAttribute> ();
			Bind<Font> ().ToProvider<ResourceProvider<Font>> ().WhenTargetHas<ResourceAttribute> ();
			Bind<Material> ().ToProvider<ResourceProvider<Material>> ().WhenTargetHas<ResourceAttribute> ();
		}

		static TestableGameObject ResourceObject (IContext context)
		{
			return new UnityGameObject (Prefabs.Instantiate (Injection.Resource (context)));
		}

		static TestableGameObject SceneObject (IContext context)
		{
			return new UnityGameObject (SceneObjects.FindOrCreate (Injection.Specify (context).Path));
		}

		static TestableGameObject NewObject (IContext context)
		{
			string name = context.Request.Target != null ? context.Request.Target.Member.DeclaringType.Name : typeof (TestableGameObject).Name;
			return new UnityGameObject (new GameObject (name));
		}
	}
}
