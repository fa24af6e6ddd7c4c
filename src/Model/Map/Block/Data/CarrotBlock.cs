/*
 * Supplies four carrot growth stages, with heights rising from 0.22 to 0.78 and one texture each,
 * which CropsBlock reads through Size and Textures.
 */
using UnityEngine;

using Planet.Model.Atlas;

namespace Planet.Model.Map.Block.Data
{
    public class CarrotBlock : CropsBlock
    {
        private readonly Vector3[] _size = new Vector3[]
        {
            new Vector3(0.9f, 0.22f, 0.9f),
            new Vector3(0.9f, 0.38f, 0.9f),
            new Vector3(0.9f, 0.55f, 0.9f),
            new Vector3(0.9f, 0.78f, 0.9f)
        };

        private readonly Rect[] _textures = new Rect[4];

        public CarrotBlock(byte id) : base(id)
        {
        }

        protected override Vector3[] Size { get { return _size; } }
        protected override Rect[] Textures { get { return _textures; } }

        /// <summary>
        /// Accepts every value up to CarrotMatureStateFlags.
        /// </summary>
        public override bool IsValidMetadata(short metadata)
        {
            return metadata <= Metadata.CarrotMatureStateFlags;
        }

        /// <summary>
        /// Loads texture i from TexturesName.Carrots + "_" + i, for i from 0 to 3.
        /// </summary>
        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < _textures.Length; i++)
            {
                _textures[i] = atlasResources.GetBlockTextureRect(TexturesName.Carrots + "_" + i);
            }
        }
    }
}
