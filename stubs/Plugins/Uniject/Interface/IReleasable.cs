// Part of the Uniject stand-in: an object that lets go of what it holds and names what is to be released after it.
using System.Collections.Generic;

namespace Uniject.Interface {
	public interface IReleasable {
		/// <summary>Releases this object; returns the objects it owned, to be released in turn (or null).</summary>
		IList<IReleasable> Release ();
	}
}
