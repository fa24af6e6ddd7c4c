/*
 * Message severities: Message 0, Warning 1 and Error 2.
 */
namespace Planet.Enums {
	public enum SystemMessagesType {
		Message = 0,
		Warning = 1,
		Error = 2
	}
}
