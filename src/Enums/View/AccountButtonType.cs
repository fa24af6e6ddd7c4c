/*
 * Account buttons: Guest 0 and Facebook 1.
 */
namespace Planet.Enums.View {
	public enum AccountButtonType {
		Guest,
		Facebook
	}
}
