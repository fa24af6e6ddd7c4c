/*
 * Protobuf message asking to change armor; it gives only the integer source slot in field 1.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pChangeArmorAction")]
	public partial class pChangeArmorAction : IExtensible
	{
		/// <summary>
		/// An unset slot reads as 0 and cannot be told apart from slot 0.
		/// </summary>
		private int _source_slot;
		[ProtoMember(1, Name = @"source_slot", DataFormat = DataFormat.TwosComplement)]
		public int source_slot
		{
			get { return _source_slot; }
			set { _source_slot = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
