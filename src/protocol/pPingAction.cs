/*
 * Carries a single flag saying whether the user is active, serialized by protobuf-net as field
 * one.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pPingAction")]
	public partial class pPingAction : IExtensible
	{
		private bool _is_user_active;
		[ProtoMember(1, Name = @"is_user_active")]
		public bool is_user_active
		{
			get { return _is_user_active; }
			set { _is_user_active = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
