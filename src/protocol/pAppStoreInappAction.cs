/*
 * Protobuf message carrying an App Store in-app purchase receipt as a string in field 1.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pAppStoreInappAction")]
	public partial class pAppStoreInappAction : IExtensible
	{
		/// <summary>
		/// The empty initial value equals the DefaultValue, so an unsent receipt reads as an empty
		/// string, not null.
		/// </summary>
		private string _receipt = "";
		[ProtoMember(1, Name = @"receipt")]
		[DefaultValue("")]
		public string receipt
		{
			get { return _receipt; }
			set { _receipt = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
