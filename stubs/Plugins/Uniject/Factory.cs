// Part of the Uniject stand-in: the base of the game's kernel-backed factories.
using System.Collections.Generic;
using Ninject;
using Uniject.Interface;

namespace Uniject {
	public abstract class Factory : IFactory {
		protected Factory (IKernel kernel)
		{
			Kernel = kernel;
		}

		protected IKernel Kernel { get; private set; }

		public void Release (IReleasable releasable)
		{
			Release (releasable, new HashSet<IReleasable> ());
		}

		// Each object of the tree is released once, then dropped from the kernel's scope so that a
		// singleton asked for again is made anew.
		void Release (IReleasable releasable, HashSet<IReleasable> released)
		{
			if (releasable == null || !released.Add (releasable))
				return;
			IList<IReleasable> owned = releasable.Release ();
			Kernel.Release (releasable);
			if (owned == null)
				return;
			foreach (IReleasable child in owned)
				Release (child, released);
		}
	}
}
