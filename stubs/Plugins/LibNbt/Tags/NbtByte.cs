// Stand-in for LibNbt's NbtByte: a named NBT TAG_Byte tag holding one byte.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtByte : NbtTag
	{
		public NbtByte(string name, byte value)
		{
			Name = name;
			Value = value;
		}

		public byte Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Byte; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadByte(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			stream.WriteByte(Value);
		}
	}
}
