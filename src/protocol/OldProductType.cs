using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"OldProductType")]
	public enum OldProductType
	{
		[ProtoEnum(Name = @"RemoveAds")]
		RemoveAds = 1,
		[ProtoEnum(Name = @"SkinPack")]
		SkinPack = 2,
		[ProtoEnum(Name = @"Skin")]
		Skin = 3,
		[ProtoEnum(Name = @"Decoration")]
		Decoration = 4,
		[ProtoEnum(Name = @"SkinTrial")]
		SkinTrial = 6
	}
}
