// Stand-in for LibNbt's NbtByteArray: a named NBT TAG_Byte_Array tag, an int length then the bytes.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtByteArray : NbtTag
	{
		public NbtByteArray(string name, byte[] value)
		{
			Name = name;
			Value = value;
		}

		public byte[] Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Byte_Array; }
		}

		internal override void ReadPayload(Stream stream)
		{
			var length = NbtIo.ReadInt(stream);
			if (length < 0) throw new InvalidDataException("Negative NBT byte array length");
			Value = NbtIo.ReadBytes(stream, length);
		}

		/// <summary>
		/// A null array is written as an empty one.
		/// </summary>
		internal override void WritePayload(Stream stream)
		{
			var value = Value ?? new byte[0];
			NbtIo.WriteInt(stream, value.Length);
			stream.Write(value, 0, value.Length);
		}
	}
}
