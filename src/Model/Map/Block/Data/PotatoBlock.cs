/*
 * Crop with four growth stages; it gives CropsBlock one box size and one texture per stage, both
 * indexed by stage.
 */
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PotatoBlock : CropsBlock
	{
		/// <summary>
		/// Height grows from 0.22 to 0.95 across the stages while width stays 0.9.
		/// </summary>
		private readonly Vector3[] _size =
		{
			new Vector3(0.9f, 0.22f, 0.9f),
			new Vector3(0.9f, 0.38f, 0.9f),
			new Vector3(0.9f, 0.55f, 0.9f),
			new Vector3(0.9f, 0.95f, 0.9f)
		};

		private readonly Rect[] _textures = new Rect[4];

		public PotatoBlock(byte id)
			: base(id)
		{
		}

		protected override Vector3[] Size { get { return _size; } }

		protected override Rect[] Textures { get { return _textures; } }

		public override bool IsValidMetadata(short metadata)
		{
			return metadata <= 3;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < _textures.Length; i++)
			{
				// Stage i loads the texture "potatoes_" + i, so potatoes_0 to potatoes_3.
				Textures[i] = atlasResources.GetBlockTextureRect("potatoes_" + i);
			}
		}
	}
}
