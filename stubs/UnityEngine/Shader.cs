// Part of the engine stand-in: a shader by name; no shader code is shipped, so Find gives one placeholder per name, and the global values are only held.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, object> GlobalValues = new Dictionary<string, object>();

		private Shader()
		{
		}

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (Shaders)
			{
				Shader shader;
				if (!Shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader { name = name };
					Shaders[name] = shader;
				}
				return shader;
			}
		}

		public static void SetGlobalFloat(string name, float value)
		{
			lock (GlobalValues)
			{
				GlobalValues[name] = value;
			}
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
			lock (GlobalValues)
			{
				GlobalValues[name] = value;
			}
		}
	}
}
