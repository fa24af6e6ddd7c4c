/*
 * None is first at 0, followed by three dirty states from 1 to 3.
 */
namespace Planet.Enums {
	public enum DirtyStatus {
		None,
		PriorityDirty,
		Dirty,
		LightDirty
	}
}
