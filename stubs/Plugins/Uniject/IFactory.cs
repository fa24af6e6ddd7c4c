// Part of the Uniject stand-in: a factory that also takes back what it made.
using Uniject.Interface;

namespace Uniject {
	public interface IFactory {
		/// <summary>Releases the object and everything its Release hands back, and drops them from the kernel.</summary>
		void Release (IReleasable releasable);
	}
}
