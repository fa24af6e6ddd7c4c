using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace protocol
{
	/// <summary>
	/// Writes and reads protocol messages framed by a length prefix; protobuf-net's runtime model
	/// does the encoding.
	/// </summary>
	public class WrldSerializer
	{
		private static readonly TypeModel Model = RuntimeTypeModel.Default;

		public void SerializeWithLengthPrefix(Stream dest, object value, Type type, PrefixStyle style, int fieldNumber)
		{
			Model.SerializeWithLengthPrefix(dest, value, type, style, fieldNumber);
		}

		/// <summary>
		/// Returns null when the stream holds no further message.
		/// </summary>
		public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
		{
			return Model.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
		}
	}
}
