/*
 * Exposes Unity's global RenderSettings fog and skybox values through IRender, so every change
 * applies to the whole scene at once. Setting FogStartDistance also caches its square in
 * FogStartSquareDistance, which stays 0 until that setter runs.
 */
using UnityEngine;

namespace Planet.Model.Environment
{
	public class Render : IRender
	{
		public bool Fog
		{
			get { return RenderSettings.fog; }
			set { RenderSettings.fog = value; }
		}

		public float FogEndDistance
		{
			get { return RenderSettings.fogEndDistance; }
			set { RenderSettings.fogEndDistance = value; }
		}

		public float FogStartDistance
		{
			get { return RenderSettings.fogStartDistance; }
			set
			{
				RenderSettings.fogStartDistance = value; FogStartSquareDistance = value * value;
			}
		}

		public float FogStartSquareDistance { get; private set; }

		public Color32 FogColor
		{
			get { return RenderSettings.fogColor; }
			set { RenderSettings.fogColor = value; }
		}

		public Material SkyboxMaterial
		{
			get { return RenderSettings.skybox; }
			set { RenderSettings.skybox = value; }
		}
	}
}
