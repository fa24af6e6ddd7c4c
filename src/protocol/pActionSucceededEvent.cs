/*
 * Protobuf message reporting that an action succeeded; it carries only the integer action type in
 * field 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pActionSucceededEvent")]
	public partial class pActionSucceededEvent : IExtensible
	{
		private int _action_type;
		[ProtoMember(1, Name = @"action_type", DataFormat = DataFormat.TwosComplement)]
		public int action_type
		{
			get { return _action_type; }
			set { _action_type = value; }
		}

		/// <summary>
		/// Holds fields the contract does not declare; Extensible creates it only when
		/// createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
