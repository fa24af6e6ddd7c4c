/*
 * Plain stone-material block whose behaviour all comes from Block.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class NetherrackBlock : Block
	{
		public NetherrackBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Stone)
		{
		}
	}
}
