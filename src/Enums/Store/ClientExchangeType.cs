/*
 * Exchange kinds 1 to 5, with RentChunk placed at Int32.MaxValue.
 */
using System;

namespace Planet.Enums.Store {
	public enum ClientExchangeType {
		RemoveAds = 1,
		SkinPack = 2,
		Skin = 3,
		Item = 4,
		ItemPack = 5,
		RentChunk = Int32.MaxValue
	}
}
