// Stand-in for the Unity engine (UnityEngine): Texture and Texture2D, data only (nothing is drawn); see README.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    /// <summary>A picture: the stand-in keeps only its size; art is a blank placeholder.</summary>
    public class Texture : Object
    {
        internal int textureWidth;
        internal int textureHeight;

        public virtual int width
        {
            get { return textureWidth; }
            set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            set { textureHeight = value; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
    }
}
