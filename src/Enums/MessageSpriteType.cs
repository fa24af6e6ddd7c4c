/*
 * Sprite choice for a message: None 0 or Death 1.
 */
namespace Planet.Enums {
	public enum MessageSpriteType {
		None = 0,
		Death = 1
	}
}
