// Stand-in for LibNbt's NbtInt: a named NBT TAG_Int tag holding one int.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtInt : NbtTag
	{
		public NbtInt(string name, int value)
		{
			Name = name;
			Value = value;
		}

		public int Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_Int; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadInt(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			NbtIo.WriteInt(stream, Value);
		}
	}
}
