/*
 * Reports a fall, giving the landing map position and the fall height as a float under
 * protobuf-net tags 1 and 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pFallDownAction")]
	public partial class pFallDownAction : IExtensible
	{
		private pMapPosition _landing_position;
		[ProtoMember(1, Name = @"landing_position")]
		public pMapPosition landing_position
		{
			get { return _landing_position; }
			set { _landing_position = value; }
		}

		/// <summary>
		/// A plain float, so a height that was never sent reads as 0 and cannot be told apart from
		/// a real zero.
		/// </summary>
		private float _fall_height;
		[ProtoMember(2, Name = @"fall_height")]
		public float fall_height
		{
			get { return _fall_height; }
			set { _fall_height = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
