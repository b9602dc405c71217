// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
using System;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public virtual int width { get { return mWidth; } set { mWidth = value; } }
        public virtual int height { get { return mHeight; } set { mHeight = value; } }
        public TextureWrapMode wrapMode { get; set; }
    }

    // A texture that keeps its pixels in an array; nothing is drawn.
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public TextureFormat format { get; private set; }
        public bool mipmap { get; private set; }
        public bool linear { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.format = format;
            this.mipmap = mipmap;
            this.linear = linear;
            Resize(width, height);
        }

        public override int width { get { return mWidth; } set { Resize(value, mHeight); } }
        public override int height { get { return mHeight; } set { Resize(mWidth, value); } }

        public bool Resize(int width, int height)
        {
            mWidth = Math.Max(0, width);
            mHeight = Math.Max(0, height);
            pixels = new Color[mWidth * mHeight];
            return true;
        }

        // Takes the image's size from a PNG or JPEG header; the pixels stay blank (white). Bytes that
        // are no PNG or JPEG give an 8x8 placeholder and false, as in the engine.
        public bool LoadImage(byte[] data)
        {
            int w = 8;
            int h = 8;
            bool isImage = data != null && ReadImageSize(data, out w, out h);
            if (!isImage)
            {
                w = 8;
                h = 8;
            }
            Resize(w, h);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            return isImage;
        }

        internal static bool ReadImageSize(byte[] data, out int w, out int h)
        {
            w = 0;
            h = 0;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return w > 0 && h > 0;
            }
            // JPEG: walk the segments to a start-of-frame one.
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = data[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int length = (data[i + 2] << 8) | data[i + 3];
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        h = (data[i + 5] << 8) | data[i + 6];
                        w = (data[i + 7] << 8) | data[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        internal override void OnCopied()
        {
            pixels = (Color[])pixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= mWidth || y >= mHeight) return;
            pixels[y * mWidth + x] = color;
        }

        // Copies from the active render target: nothing is rendered, so the area reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
            }
        }

        public void Apply()
        {
        }
    }
}
