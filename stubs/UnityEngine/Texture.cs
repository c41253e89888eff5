// Stand-in for the Unity engine (UnityEngine): not rebuilt here; textures with a real pixel buffer (8 bits a channel,
// as Unity stores RGB24/RGBA32), sprites, renderers and materials that hold their values, an AudioSource that records plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        Color[] px;
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            px = new Color[width * height];
            if (format == TextureFormat.RGB24) Array.Fill(px, new Color(0, 0, 0, 1));
        }

        static float Q(float v) => v <= 0 ? 0 : v >= 1 ? 1 : (float)Math.Round(v * 255) / 255f;
        Color Store(Color c) => new Color(Q(c.r), Q(c.g), Q(c.b), format == TextureFormat.RGB24 ? 1 : Q(c.a));

        public Color GetPixel(int x, int y) => px[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = Store(color); }
        public Color[] GetPixels() => (Color[])px.Clone();
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: array is too small");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void Apply() { }
        /// <summary>
        /// Both Apply overloads do nothing here. In Unity, Apply uploads the pixels to the GPU, and
        /// makeNoLongerReadable true frees the readable copy so later GetPixel calls fail; here the
        /// pixels stay readable.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Texture mainTexture { get; set; }
        public void SetTextureScale(string name, Vector2 scale) => scales[name] = scale;
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material { get => mat ??= new Material { name = name + " material" }; set => mat = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        public void Play() { isPlaying = true; playCount++; Engine.Output("Play: " + name); }
    }
}
