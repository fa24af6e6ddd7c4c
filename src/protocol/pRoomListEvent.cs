/*
 * Protobuf-net message pairing a pRoomListType selector (tag 1) with a repeated list of pRoom
 * messages (tag 2).
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRoomListEvent")]
	public partial class pRoomListEvent : IExtensible
	{
		/// <summary>
		/// An unset type reads as TYPE_OWN, because that member is numbered 0.
		/// </summary>
		private pRoomListType _type;
		[ProtoMember(1, Name = @"type")]
		public pRoomListType type
		{
			get { return _type; }
			set { _type = value; }
		}

		private readonly List<pRoom> _rooms = new List<pRoom>();
		[ProtoMember(2, Name = @"rooms")]
		public List<pRoom> rooms
		{
			get { return _rooms; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
