// Part of the engine stand-in: a 2D texture that keeps its pixels, so reading, writing and PNG encoding really work.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color32[] _pixels;

		// The blank placeholder that Resources.Load gives for art that is not shipped: one white pixel.
		private Texture2D() : this(1, 1)
		{
			_pixels[0] = new Color32(255, 255, 255, 255);
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture size must not be negative");
			}
			m_Width = width;
			m_Height = height;
			_pixels = new Color32[width * height];
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}
			x = Math.Max(0, Math.Min(m_Width - 1, x));
			y = Math.Max(0, Math.Min(m_Height - 1, y));
			return _pixels[y * m_Width + x];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
			{
				throw new ArgumentException("Texture rectangle is out of bounds");
			}
			var result = new Color[blockWidth * blockHeight];
			for (var j = 0; j < blockHeight; j++)
			{
				for (var i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = _pixels[(y + j) * m_Width + x + i];
				}
			}
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length != _pixels.Length)
			{
				throw new ArgumentException("Array size must be width*height");
			}
			Array.Copy(colors, _pixels, colors.Length);
		}

		// Copies the source rectangle of the frame to destX, destY. Nothing is drawn, so the frame is opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (var y = Math.Max(0, destY); y < Math.Min(m_Height, destY + (int)source.height); y++)
			{
				for (var x = Math.Max(0, destX); x < Math.Min(m_Width, destX + (int)source.width); x++)
				{
					_pixels[y * m_Width + x] = new Color32(0, 0, 0, 255);
				}
			}
		}

		// Uploading to a graphics card is not done here: the pixels are already where they are read.
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			return PngCodec.Encode(m_Width, m_Height, _pixels);
		}

		// Replaces size and pixels with those of a PNG image; false when the data is no readable PNG.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			Color32[] pixels;
			if (!PngCodec.TryDecode(data, out w, out h, out pixels))
			{
				return false;
			}
			m_Width = w;
			m_Height = h;
			_pixels = pixels;
			return true;
		}
	}
}
