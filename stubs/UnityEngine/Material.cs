// Part of the engine stand-in: a material holding its shader and named values; nothing is drawn with it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private const string ColorName = "_Color";
		private const string MainTextureName = "_MainTex";

		private readonly Dictionary<string, float> _floats;
		private readonly Dictionary<string, Color> _colors;
		private readonly Dictionary<string, Texture> _textures;
		private readonly Dictionary<string, Vector2> _offsets;
		private readonly Dictionary<string, Vector2> _scales;

		// The blank placeholder that Resources.Load gives for a material that is not shipped: no shader.
		private Material() : this((Shader)null)
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			_floats = new Dictionary<string, float>();
			_colors = new Dictionary<string, Color>();
			_textures = new Dictionary<string, Texture>();
			_offsets = new Dictionary<string, Vector2>();
			_scales = new Dictionary<string, Vector2>();
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_floats = new Dictionary<string, float>(source._floats);
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public Shader shader { get; set; }

		// An unset colour reads white, as the engine's default material colour.
		public Color color
		{
			get
			{
				Color value;
				return _colors.TryGetValue(ColorName, out value) ? value : new Color(1f, 1f, 1f, 1f);
			}
			set { _colors[ColorName] = value; }
		}

		public Texture mainTexture
		{
			get
			{
				Texture value;
				return _textures.TryGetValue(MainTextureName, out value) ? value : null;
			}
			set { _textures[MainTextureName] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 value;
				return _offsets.TryGetValue(MainTextureName, out value) ? value : new Vector2(0f, 0f);
			}
			set { _offsets[MainTextureName] = value; }
		}

		public Vector2 mainTextureScale
		{
			get
			{
				Vector2 value;
				return _scales.TryGetValue(MainTextureName, out value) ? value : new Vector2(1f, 1f);
			}
			set { _scales[MainTextureName] = value; }
		}

		// No shader declares its properties here, so a material with a shader takes any property name.
		public bool HasProperty(string propertyName)
		{
			return shader != null && !string.IsNullOrEmpty(propertyName);
		}

		public void SetFloat(string propertyName, float value)
		{
			_floats[propertyName] = value;
		}

		public void SetColor(string propertyName, Color value)
		{
			_colors[propertyName] = value;
		}
	}
}
