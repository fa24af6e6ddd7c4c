/*
 * Reports a HandGesture together with the id of a user. protobuf-net writes user_id as tag 1 and
 * gesture as tag 2, and keeps unknown wire tags in extensionObject.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pHandEvent")]
	public partial class pHandEvent : IExtensible
	{
		private long _user_id;
		/// <summary>
		/// TwosComplement writes the long as a plain varint, not zigzag, so a negative id costs ten
		/// bytes while small positive ids take one or two.
		/// </summary>
		[ProtoMember(1, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}

		private HandGesture _gesture;
		[ProtoMember(2, Name = @"gesture")]
		public HandGesture gesture
		{
			get { return _gesture; }
			set { _gesture = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
