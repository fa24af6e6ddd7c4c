/*
 * Transport choice: Tcp is 0 and Udt is 1.
 */
namespace Planet.Enums {
	public enum ConnectionType {
		Tcp,
		Udt
	}
}
