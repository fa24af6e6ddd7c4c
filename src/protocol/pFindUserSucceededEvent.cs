/*
 * Answers a user search with a list of pUserInfo matches under repeated tag 1; the list is never
 * null, so zero matches arrive as an empty list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFindUserSucceededEvent")]
	public partial class pFindUserSucceededEvent : IExtensible
	{
		private readonly List<pUserInfo> _result = new List<pUserInfo>();
		[ProtoMember(1, Name = @"result")]
		public List<pUserInfo> result
		{
			get { return _result; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
