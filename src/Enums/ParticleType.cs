/*
 * Particle kinds with implicit values 0 to 8.
 */
namespace Planet.Enums {
	public enum ParticleType {
		Torch, 
		Furnace, 
		Lava, 
		BrewingStand, 
		Explosion, 
		Fertilizer, 
		PrivateChest, 
		Splash, 
		FireBlock 
	}
}
