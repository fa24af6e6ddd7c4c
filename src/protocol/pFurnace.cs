/*
 * Holds a furnace's state as two pProcess values, one for burning the item and one for burning the
 * fuel, each under its own tag.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFurnace")]
	public partial class pFurnace : IExtensible
	{
		private pProcess _item_burning_process;
		[ProtoMember(1, Name = @"item_burning_process")]
		public pProcess item_burning_process
		{
			get { return _item_burning_process; }
			set { _item_burning_process = value; }
		}

		/// <summary>
		/// Either process stays null when its tag is absent, so readers must check each one before
		/// use.
		/// </summary>
		private pProcess _fuel_burning_process;
		[ProtoMember(2, Name = @"fuel_burning_process")]
		public pProcess fuel_burning_process
		{
			get { return _fuel_burning_process; }
			set { _fuel_burning_process = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
