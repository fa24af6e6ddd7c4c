using ProtoBuf;

namespace protocol
{
	// The numbers fit the store's reading of them (StoreService.InitializeExchanges) and the client's exchange
	// types they are cast to (ClientExchangeType): 1 is the remove-ads product, which the store lists under
	// SkinPack; 2 a skin pack, which it lists under Skin (owned when all its skins are); 3 a skin, which it lists
	// under SkinTrial (owned with itself or its pack); 4 an item.
	[ProtoContract(Name = @"OldProductType", EnumPassthru = true)]
	public enum OldProductType
	{
		[ProtoEnum(Name = @"RemoveAds")]
		RemoveAds = 1,
		[ProtoEnum(Name = @"SkinPack")]
		SkinPack = 1,
		[ProtoEnum(Name = @"Skin")]
		Skin = 2,
		[ProtoEnum(Name = @"SkinTrial")]
		SkinTrial = 3,
		[ProtoEnum(Name = @"Decoration")]
		Decoration = 4
	}
}
