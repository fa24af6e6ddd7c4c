/*
 * Two game modes, CREATIVE at 0 and SURVIVAL at 1; the other names are aliases for those same
 * values.
 */
using ProtoBuf;

namespace protocol
{
	[ProtoContract(Name = @"pGameMode")]
	public enum pGameMode
	{
		[ProtoEnum(Name = @"CREATIVE")]
		CREATIVE = 0,
		[ProtoEnum(Name = @"SURVIVAL")]
		SURVIVAL = 1,
		Creative = CREATIVE,
		creative = CREATIVE,
		CREATIVE_GM = CREATIVE,
		Survival = SURVIVAL,
		survival = SURVIVAL,
		SURVIVAL_C_GM = SURVIVAL
	}
}
