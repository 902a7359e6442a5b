// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures and Canvas. Nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        // A blank sprite one unit wide, scaled with the object.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width; this.height = height; this.format = format;
        }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        // Blank images: just the format's signature bytes.
        public byte[] EncodeToJPG(int quality = 75) => new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0xFF, 0xD9 };
    }

    public class Canvas : Behaviour { }
}
