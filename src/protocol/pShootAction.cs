/*
 * Protobuf-net message with two nested messages: a pMapPosition under tag 1 and a pVector under
 * tag 2.
 */
using System;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pShootAction")]
	public partial class pShootAction : IExtensible
	{
		/// <summary>
		/// Both members are independent references that start null and are written only when set.
		/// </summary>
		private pMapPosition _projectile_position;
		[ProtoMember(1, Name = @"projectile_position")]
		public pMapPosition projectile_position
		{
			get { return _projectile_position; }
			set { _projectile_position = value; }
		}

		private pVector _vector;
		[ProtoMember(2, Name = @"vector")]
		public pVector vector
		{
			get { return _vector; }
			set { _vector = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
