/*
 * Compositor for living entities whose Release hands back every IReleasable component without
 * releasing them itself.
 */
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.Components
{
	public class LivingEntityCompositor : Compositor, ILivingEntityCompositor
	{
		public LivingEntityCompositor(IComponent[] components) : base(components)
		{
		}

		public IList<IReleasable> Release()
		{
			return GetComponents<IReleasable>();
		}
	}
}
