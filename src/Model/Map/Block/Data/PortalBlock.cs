/*
 * Non-solid portal block with four variants whose names are fixed direction strings rather than
 * localized text.
 */
using Planet.Enums;

namespace Planet.Model.Map.Block.Data
{
    /**
	Block portal
	**/
    public class PortalBlock : Block
    {
		
		public static string[] Portals = new string[] {
			"NORTH",
			"WEST",
			"SOUTH",
			"EAST"
		};


		public PortalBlock(byte id) : base(id, Model.Map.Block.Material.BlockMaterial.Portal)
		{
			IsSolid = false;
		}

		public override int SubBlocksCount {
			get {
				return Portals.Length;
			}
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata < SubBlocksCount;
		}

		public override string GetName(byte metaData = 0)
		{
			// Metadata of 4 or more falls back to the first name.
			return Portals.Length <= metaData ? Portals[0] : Portals[metaData];
		}
    }
}
