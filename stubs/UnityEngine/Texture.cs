// Part of the engine stand-in: a texture asset; it holds its size and draws nothing.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } }

		public virtual int height { get { return m_Height; } }
	}
}
