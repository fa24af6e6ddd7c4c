/*
 * Carries a list of full pPlayer snapshots as repeated field one. The list starts empty and has no
 * setter, so it is filled by adding to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPlayerListEvent")]
	public partial class pPlayerListEvent : IExtensible
	{
		private readonly List<pPlayer> _players = new List<pPlayer>();
		[ProtoMember(1, Name = @"players")]
		public List<pPlayer> players
		{
			get { return _players; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
