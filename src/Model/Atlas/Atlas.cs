using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    /// <summary>
    /// A texture atlas and the materials that draw with it, one for each level of detail; the
    /// first is the atlas's own material. Setting the texture puts it on every material.
    /// </summary>
    public class Atlas : IAtlas
    {
        private readonly Material[] _materials;

        public Atlas(AtlasType type, Material[] materials)
        {
            Type = type;
            _materials = materials;
        }

        public Material this[int index]
        {
            get { return _materials[index]; }
        }

        public Material Material
        {
            get { return _materials[0]; }
        }

        public Texture2D Texture
        {
            get { return (Texture2D) Material.mainTexture; }
            set
            {
                foreach (Material material in _materials)
                {
                    material.mainTexture = value;
                }
            }
        }

        public AtlasType Type { get; private set; }

        public int MaterialCount
        {
            get { return _materials.Length; }
        }
    }
}
