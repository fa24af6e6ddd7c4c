/*
 * ContainerBlock of wood material that adds nothing beyond its base class.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class NoteBlock : ContainerBlock
	{
		public NoteBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Wood)
		{
		}
	}
}
