/*
 * Protobuf-net message whose only field is a pRemoteLogoutReason enum under tag 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pRemoteLogoutEvent")]
	public partial class pRemoteLogoutEvent : IExtensible
	{
		/// <summary>
		/// A fresh instance reads as Double, the member numbered 0.
		/// </summary>
		private pRemoteLogoutReason _reason;
		[ProtoMember(1, Name = @"reason")]
		public pRemoteLogoutReason reason
		{
			get { return _reason; }
			set { _reason = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
