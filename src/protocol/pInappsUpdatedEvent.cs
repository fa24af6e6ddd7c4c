/*
 * Sends a list of pInapp entries under repeated tag 1. The list is built with the object, has no
 * setter and is filled in place when read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pInappsUpdatedEvent")]
	public partial class pInappsUpdatedEvent : IExtensible
	{
		private readonly List<pInapp> _inapps = new List<pInapp>();
		[ProtoMember(1, Name = @"inapps")]
		public List<pInapp> inapps
		{
			get { return _inapps; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
