/*
 * Decorator kinds numbered 0 to 23 without gaps, with Snow alone placed far apart at 255.
 */
namespace Planet.Enums {
	public enum DecoratorType {
		Flower = 0,
		Cactus = 1,
		Grass = 2,
		HighTree = 3,
		StandardTree = 4,
		MegaPineTree = 5,
		MegaSpurceTree = 6,
		CanopyTree = 7,
		ShrubTree = 8,
		MegaJungle = 9,
		Mineable = 10,
		SavannaTree = 11,
		DeadBush = 12,
		SugarCane = 13,
		Mushroom = 14,
		Liquids = 15,
		Lakes = 16,
		Pumpkin = 17,
		Birch = 18,
		MegaBirch = 19,
		DoublePlants = 20,
		HugeMushroom = 21,
		IceSpikes = 22,
		IcePath = 23,
		Snow = 255
	}
}
