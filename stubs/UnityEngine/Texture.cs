// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and their enums (Unity 4): sizes and settings kept; no pixels drawn.
// Texture2D keeps the pixels set on it; LoadImage reads only a PNG's or JPEG's size.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36, BGRA32 = 37
	}
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize { get { return new Vector2(m_width > 0 ? 1f / m_width : 0f, m_height > 0 ? 1f / m_height : 0f); } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public TextureFormat format { get; private set; }
		/// <summary>
		/// Unity counts every mip level of a texture made with mipmaps; this stub always answers 1.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			this.format = format;
		}

		Color[] Pixels()
		{
			if (m_pixels == null || m_pixels.Length != m_width * m_height)
			{
				m_pixels = new Color[m_width * m_height];
				for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = Color.white;
			}
			return m_pixels;
		}
		public Color GetPixel(int x, int y)
		{
			if (m_width <= 0 || m_height <= 0) return Color.white;
			// Out-of-range coordinates always clamp here; Unity clamps or repeats them according
			// to wrapMode.
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return Pixels()[y * m_width + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			Pixels()[y * m_width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])Pixels().Clone(); }
		public void SetPixels(Color[] colors)
		{
			Color[] p = Pixels();
			System.Array.Copy(colors, p, System.Math.Min(colors.Length, p.Length));
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = null;
			return true;
		}
		/// <summary>
		/// Unity switches the texture to a compressed format; here the pixels and format stay
		/// unchanged.
		/// </summary>
		public void Compress(bool highQuality) { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			// PNG: width/height big-endian at 16 and 20 of the IHDR chunk
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				Resize(ReadBE(data, 16), ReadBE(data, 20));
				return true;
			}
			// JPEG: size in the first start-of-frame segment
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]);
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
		static int ReadBE(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }

		// encodes nothing: an empty image
		public byte[] EncodeToPNG() { return new byte[0]; }

		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture
		{
			get
			{
				Texture2D t = new Texture2D(4, 4);
				Color[] p = t.Pixels();
				for (int i = 0; i < p.Length; i++) p[i] = new Color(0f, 0f, 0f, 0f);
				return t;
			}
		}
	}

	public sealed class RenderTexture : Texture
	{
		static RenderTexture s_active;
		bool m_created;

		public int depth;
		public RenderTextureFormat format;
		public bool useMipMap;
		public bool isPowerOfTwo;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active { get { return s_active; } set { s_active = value; } }
		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			// Unity hands back pooled textures of matching size and format; each call here makes a
			// new one, and ReleaseTemporary only marks it released.
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.name = "TempBuffer";
			return rt;
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }

		public bool Create() { m_created = true; return true; }
		public void Release() { m_created = false; }
		public bool IsCreated() { return m_created; }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }
	}
}
