using Planet.Enums;

namespace Planet.Model.Map
{
	/// <summary>
	/// Flags of a block's face mask beyond the six face bits (bit f is face f): the chunk renderer
	/// reads them when it builds a chunklet.
	/// </summary>
	public static class ChunkRenderer
	{
		public const byte FACE_MASK_TOP = 1 << (int)CubeFace.Top;

		/// <summary>
		/// The block asks for its own handling of the faces; bit 6, the one no face uses.
		/// </summary>
		public const byte FACE_MASK_SPECIAL_CHECK = 1 << 6;

		/// <summary>
		/// A neighbour is a stub, past the loaded border; bit 7, as Block.GetVisibleFaces sets it.
		/// </summary>
		public const byte FACE_MASK_BORDER = 1 << 7;
	}
}
