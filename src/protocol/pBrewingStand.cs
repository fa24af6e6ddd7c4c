/*
 * Protobuf message of a brewing stand's state: its brewing process and an optional fuel level.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pBrewingStand")]
	public partial class pBrewingStand : IExtensible
	{
		private pProcess _brewing_process;
		[ProtoMember(1, Name = @"brewing_process")]
		public pProcess brewing_process
		{
			get { return _brewing_process; }
			set { _brewing_process = value; }
		}

		/// <summary>
		/// Nullable backing field: null means the level was not sent, and the property then reads
		/// 0. Example: a fresh instance gives fuelLevel 0 and fuelLevelSpecified false.
		/// </summary>
		private float? _fuelLevel;
		[ProtoMember(2, Name = @"fuelLevel")]
		public float fuelLevel
		{
			get { return _fuelLevel ?? 0; }
			set { _fuelLevel = value; }
		}
		[XmlIgnore, Browsable(false)]
		public bool fuelLevelSpecified
		{
			get { return _fuelLevel != null; }
			// Setting true on an unset level stores 0, and setting false clears it. A value that
			// matches the current state changes nothing.
			set { if (value == (_fuelLevel == null)) _fuelLevel = value ? fuelLevel : (float?)null; }
		}
		/// <summary>
		/// protobuf-net finds these methods by their naming pattern and uses them to decide whether
		/// to write the field and to reset it.
		/// </summary>
		private bool ShouldSerializefuelLevel() { return fuelLevelSpecified; }
		private void ResetfuelLevel() { fuelLevelSpecified = false; }

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
