// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Graphics.Blit: textures keep names, sizes and real pixels (blank until set); nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        internal Color[] m_Pixels = new Color[0];
        public TextureWrapMode wrapMode { get; set; }
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }

        internal void Resize(int w, int h, Color blank = default(Color))
        {
            m_Width = Math.Max(0, w); m_Height = Math.Max(0, h);
            m_Pixels = new Color[m_Width * m_Height];
            if (blank != default(Color)) for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = blank;
        }

        internal Color Pixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return default(Color);
            if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
            else { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
            return m_Pixels[y * m_Width + x];
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat m_Format;
        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Format = textureFormat;
            Resize(width, height, Opaque ? Color.black : default(Color));
        }

        public TextureFormat format { get { return m_Format; } }
        bool Opaque { get { return m_Format == TextureFormat.RGB24; } }
        Color Stored(Color c) { if (Opaque) c.a = 1f; return c; }

        public Color GetPixel(int x, int y) { return Pixel(x, y); }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Stored(color);
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < colors.Length; i++) m_Pixels[i] = Stored(colors[i]);
        }
        /// <summary>
        /// Empty here: pixels set by SetPixel or SetPixels can already be read back, whereas
        /// Unity's Apply uploads them to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // Copies a rectangle of the active RenderTexture (or of the blank screen when none is active) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int px = sx + x, py = sy + y;
                    Color c = Color.black;
                    if (src != null)
                    {
                        if (px < 0 || py < 0 || px >= src.m_Width || py >= src.m_Height) continue;
                        c = src.m_Pixels[py * src.m_Width + px];
                    }
                    SetPixel(destX + x, destY + y, c);
                }
        }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

        // Takes the size from a PNG's header; the pixels stay blank.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // Only PNG data is recognised, so JPG data returns false here, although Unity's
            // LoadImage also decodes JPG.
            if (ImageHeader.Size(data, out int w, out int h)) { Resize(w, h); return true; }
            Resize(8, 8, new Color(1f, 0f, 0f, 1f));
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { Resize(width, height); this.depth = depth; }
        /// <summary>
        /// Each call makes a new texture here, whereas Unity reuses textures from a pool of
        /// temporary ones.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { if (active == temp) active = null; }
        public void Release() { }
    }

    public static class Graphics
    {
        // Copies src's pixels into dst, scaled to dst's size.
        public static void Blit(Texture source, RenderTexture dest)
        {
            // A null dest does nothing here, whereas Unity then draws to the screen; each
            // destination pixel takes the nearest source pixel, with no shader run.
            if (source == null || dest == null || dest.m_Width == 0 || dest.m_Height == 0) return;
            for (int y = 0; y < dest.m_Height; y++)
                for (int x = 0; x < dest.m_Width; x++)
                    dest.m_Pixels[y * dest.m_Width + x] = source.m_Width == 0 || source.m_Height == 0 ? default(Color)
                        : source.m_Pixels[(y * source.m_Height / dest.m_Height) * source.m_Width + x * source.m_Width / dest.m_Width];
        }
    }

    internal static class ImageHeader
    {
        internal static bool Size(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != (byte)'P' || d[2] != (byte)'N' || d[3] != (byte)'G') return false;
            width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return width > 0 && height > 0;
        }
    }
}
