/*
 * Reports that a map was left, with one flag, is_room_accessible, at tag 1. When false it cannot
 * be told from unset.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapLeftEvent")]
	public partial class pMapLeftEvent : IExtensible
	{
		private bool _is_room_accessible;
		[ProtoMember(1, Name = @"is_room_accessible")]
		public bool is_room_accessible
		{
			get { return _is_room_accessible; }
			set { _is_room_accessible = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
