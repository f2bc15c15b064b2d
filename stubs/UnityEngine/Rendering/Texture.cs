// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture, Sprite and Graphics (engine stub; blank placeholders, not Unity's code).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        public void SetPixel(int x, int y, Color color) { }
        /// <summary>
        /// In this stub SetPixel stores nothing and GetPixel always returns Color.clear, whereas
        /// Unity's Texture2D keeps and returns pixel colours.
        /// </summary>
        public Color GetPixel(int x, int y) => Color.clear;
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Sprite() { }
        public Sprite(Texture2D texture) { this.texture = texture; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }
}
