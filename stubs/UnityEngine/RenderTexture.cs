// Part of the engine stand-in: a texture a camera renders into; nothing is rendered, so it only holds its size.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}
}
