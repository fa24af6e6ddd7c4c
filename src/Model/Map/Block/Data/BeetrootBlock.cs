/*
 * A four-stage crop whose metadata 0 to 3 picks a stage, and each stage has its own size and
 * texture.
 */
using System;

using Planet.Model.Atlas;
using Planet.Tools;

using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class BeetrootBlock : CropsBlock
    {
        /// <summary>
        /// The stage sizes keep a 0.9 footprint and grow in height from 0.22 to 0.78.
        /// </summary>
        private readonly Vector3[] _size =
        {
            new Vector3(0.9f, 0.22f, 0.9f),
            new Vector3(0.9f, 0.38f, 0.9f),
            new Vector3(0.9f, 0.55f, 0.9f),
            new Vector3(0.9f, 0.78f, 0.9f),
        };

        private readonly Rect[] _textures = new Rect[4];

        protected override Vector3[] Size => _size;
        protected override Rect[] Textures => _textures;

        public BeetrootBlock(byte id) : base(id)
        {
        }

        public override bool IsValidMetadata(Int16 metadata)
        {
            return metadata <= 3;
        }

        public override int GetStateIndex(byte metaData)
        {
            // Values above 3 map to the last stage; for example, metadata 7 gives 3.
            return MathU.Clamp((int)metaData, 0, 3);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < _textures.Length; i++)
            {
                // Loads the textures named beetroot_0 to beetroot_3.
                _textures[i] = atlasResources.GetBlockTextureRect("beetroot_" + i);
            }
        }
    }
}
