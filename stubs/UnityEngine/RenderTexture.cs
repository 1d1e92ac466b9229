// Stand-in for the Unity engine: Texture, Texture2D (real pixels, PNG encoding), RenderTexture and Sprite.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		internal int tex_width;
		internal int tex_height;

		public int width
		{
			get { return tex_width; }
		}

		public int height
		{
			get { return tex_height; }
		}
	}

	/// <summary>
	/// Pixels kept as 8-bit channels, row 0 at the bottom. RGB24 keeps no alpha (reads 1). SetPixel
	/// ignores coordinates outside.
	/// Changes need no Apply to be seen here; Apply does nothing else.
	/// </summary>
	public class Texture2D : Texture
	{
		Color32[] pixels;
		TextureFormat tex_format;
		static Texture2D white;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			tex_format = textureFormat;
			Allocate(width, height);
		}

		/// <summary>A 4x4 white texture.</summary>
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4);
					white.name = "UnityWhite";
					Color[] c = new Color[16];
					for (int i = 0; i < c.Length; i++)
						c[i] = Color.white;
					white.SetPixels(c);
				}
				return white;
			}
		}

		void Allocate(int w, int h)
		{
			tex_width = w;
			tex_height = h;
			pixels = new Color32[w * h];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Store(new Color(0f, 0f, 0f, 0f));
		}

		Color32 Store(Color c)
		{
			if (tex_format == TextureFormat.RGB24)
				c.a = 1f;
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= tex_width || y >= tex_height)
				return;
			pixels[y * tex_width + x] = Store(color);
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[pixels.Length];
			for (int i = 0; i < pixels.Length; i++)
				result[i] = pixels[i];
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < colors.Length; i++)
				pixels[i] = Store(colors[i]);
		}

		/// <summary>Gives the texture a new size; the pixels are cleared.</summary>
		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		public void Apply()
		{
		}

		/// <summary>
		/// Copies the rectangle of the active RenderTexture, or of the screen when none is active, to
		/// (destX, destY). Nothing is drawn, so what is read is black.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			int src_w = from != null ? from.width : Screen.width;
			int src_h = from != null ? from.height : Screen.height;
			int x0 = (int)source.x, y0 = (int)source.y;
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int sx = x0 + x, sy = y0 + y;
					if (sx < 0 || sy < 0 || sx >= src_w || sy >= src_h)
						continue;
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		/// <summary>An 8-bit PNG: RGB for RGB24, else RGBA.</summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = tex_format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			int stride = tex_width * channels + 1;
			byte[] raw = new byte[stride * tex_height];
			for (int row = 0; row < tex_height; row++)
			{
				// PNG rows run top to bottom.
				int y = tex_height - 1 - row;
				int o = row * stride;
				raw[o++] = 0;
				for (int x = 0; x < tex_width; x++)
				{
					Color32 c = pixels[y * tex_width + x];
					raw[o++] = c.r;
					raw[o++] = c.g;
					raw[o++] = c.b;
					if (alpha)
						raw[o++] = c.a;
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(raw, 0, raw.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)tex_width);
			WriteBigEndian(header, 4, (uint)tex_height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] buffer = new byte[12 + data.Length];
			WriteBigEndian(buffer, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				buffer[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buffer, 8, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			WriteBigEndian(buffer, 8 + data.Length, crc ^ 0xFFFFFFFFu);
			s.Write(buffer, 0, buffer.Length);
		}
	}

	/// <summary>Holds its size only; nothing is drawn into it.</summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			tex_width = width;
			tex_height = height;
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D sprite_texture;

		public Texture2D texture
		{
			get { return sprite_texture; }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.sprite_texture = texture;
			return s;
		}
	}
}
