// Part of the engine stand-in (UnityEngine): the engine's callback delegate; src/ only imports this namespace.
namespace UnityEngine.Events {
	public delegate void UnityAction ();
}
