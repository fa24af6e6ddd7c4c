/*
 * Protobuf-net message whose only field is a repeated list of pStatusEffect entries under tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
	[Serializable, ProtoContract(Name = @"pStatusEffects")]
	public partial class pStatusEffects : IExtensible
	{
		/// <summary>
		/// Never null; an empty list encodes to nothing for tag 1.
		/// </summary>
		private readonly List<pStatusEffect> _status_effects = new List<pStatusEffect>();
		[ProtoMember(1, Name = @"status_effects")]
		public List<pStatusEffect> status_effects
		{
			get { return _status_effects; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
