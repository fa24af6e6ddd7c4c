/*
 * Sends a whole friend list as repeated pFriend entries; the readonly list exists from
 * construction, and deserialization adds entries into it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFriendListEvent")]
	public partial class pFriendListEvent : IExtensible
	{
		private readonly List<pFriend> _list = new List<pFriend>();
		[ProtoMember(1, Name = @"list")]
		public List<pFriend> list
		{
			get { return _list; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
