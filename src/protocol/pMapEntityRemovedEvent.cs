/*
 * Reports removal of a map entity by id (tag 1), together with a consumer_id (tag 2).
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pMapEntityRemovedEvent")]
	public partial class pMapEntityRemovedEvent : IExtensible
	{
		private long _id;
		[ProtoMember(1, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// A plain long, so 0 stands both for an unset value and for an actual 0.
		/// </summary>
		private long _consumer_id;
		[ProtoMember(2, Name = @"consumer_id", DataFormat = DataFormat.TwosComplement)]
		public long consumer_id
		{
			get { return _consumer_id; }
			set { _consumer_id = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
