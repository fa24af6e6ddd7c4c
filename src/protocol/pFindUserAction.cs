/*
 * Searches for users by nickname. The string starts empty, and with DefaultValue("") protobuf-net
 * leaves it off the wire while it stays empty.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFindUserAction")]
	public partial class pFindUserAction : IExtensible
	{
		private string _nickname = "";
		[ProtoMember(1, Name = @"nickname")]
		[DefaultValue("")]
		public string nickname
		{
			get { return _nickname; }
			set { _nickname = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
