// Stand-in for LibNbt's NbtTagType: the id byte of each NBT tag kind, as written in the format.
namespace LibNbt.Tags
{
	public enum NbtTagType : byte
	{
		TAG_End = 0,
		TAG_Byte = 1,
		TAG_Short = 2,
		TAG_Int = 3,
		TAG_Long = 4,
		TAG_Float = 5,
		TAG_Byte_Array = 7,
		TAG_String = 8,
		TAG_List = 9,
		TAG_Compound = 10
	}
}
