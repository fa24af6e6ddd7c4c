/*
 * Protobuf message reporting that an action failed: the action's type as a plain integer in field
 * 1 and an ActionError code in field 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pActionFailedEvent")]
	public partial class pActionFailedEvent : IExtensible
	{
		private int _action_type;
		/// <summary>
		/// TwosComplement writes the int as a plain varint, without zigzag encoding.
		/// </summary>
		[ProtoMember(1, Name = @"action_type", DataFormat = DataFormat.TwosComplement)]
		public int action_type
		{
			get { return _action_type; }
			set { _action_type = value; }
		}

		private ActionError _error_code;
		[ProtoMember(2, Name = @"error_code")]
		public ActionError error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
