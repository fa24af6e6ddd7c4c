/*
 * Reports an explosion at a map position with an optional power value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pExplosionEvent")]
	public partial class pExplosionEvent : IExtensible
	{
		private pMapPosition _position;
		[ProtoMember(1, Name = @"position")]
		public pMapPosition position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// The nullable backing field lets 0 be told apart from absent: power reads 0 when unset,
		/// and assigning any value, including 0, marks it specified.
		/// </summary>
		private float? _power;
		[ProtoMember(2, Name = @"power")]
		public float power
		{
			get { return _power ?? 0; }
			set { _power = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool powerSpecified
		{
			get { return _power != null; }
			// Acts only when the requested state differs from the current one: true on an unset
			// field stores 0, and false on a set field clears it.
			set { if (value == (_power == null)) _power = value ? power : (float?)null; }
		}
		private bool ShouldSerializepower() { return powerSpecified; }
		private void Resetpower() { powerSpecified = false; }

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
