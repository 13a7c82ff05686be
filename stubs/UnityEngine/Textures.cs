// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): textures, sprites and text assets.
using System;

namespace UnityEngine
{
    /// <summary>Pixel layouts of a texture; only the one the project names.</summary>
    public enum TextureFormat
    {
        RGBA32
    }

    /// <summary>
    /// A texture with real pixels (byte channels, as RGBA32). The pixel buffer is made on the first
    /// SetPixel, so blank textures (loaded art, placeholders) cost nothing; until then every pixel is clear.
    /// </summary>
    public class Texture2D : Object
    {
        private readonly int m_width;
        private readonly int m_height;
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative.");
            m_width = width;
            m_height = height;
            name = string.Empty;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height)
        {
        }

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }

        /// <summary>Sets one pixel; a point outside the texture is ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
            if (pixels == null) pixels = new Color32[m_width * m_height];
            pixels[y * m_width + x] = color;
        }

        /// <summary>Uploads the pixels to the graphics card in Unity; here the pixels are already in place.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>A part of a texture, as drawn by a SpriteRenderer or an Image.</summary>
    public class Sprite : Object
    {
        private Texture2D m_texture;
        private Rect m_rect;

        /// <summary>Texture pixels per world unit; used for the renderer's bounds.</summary>
        internal float PixelsPerUnit { get; private set; }

        private Sprite()
        {
        }

        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite
            {
                m_texture = texture,
                m_rect = rect,
                PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f,
                name = texture.name
            };
        }
    }

    /// <summary>The contents of a text file under Resources.</summary>
    public class TextAsset : Object
    {
        private readonly string m_text;

        internal TextAsset(string text)
        {
            m_text = text ?? string.Empty;
        }

        public string text { get { return m_text; } }
    }
}
