// Stand-in for LibNbt's NbtString: a named NBT TAG_String tag holding one string.
using System.IO;

namespace LibNbt.Tags
{
	public class NbtString : NbtTag
	{
		public NbtString(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Value { get; set; }

		internal override NbtTagType TagType
		{
			get { return NbtTagType.TAG_String; }
		}

		internal override void ReadPayload(Stream stream)
		{
			Value = NbtIo.ReadString(stream);
		}

		internal override void WritePayload(Stream stream)
		{
			NbtIo.WriteString(stream, Value);
		}
	}
}
