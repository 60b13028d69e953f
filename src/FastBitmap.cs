namespace DllFastBitmap
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    // pixel access on a copy of the bitmap's pixels, valid between Lock and Unlock
    public class FastBitmap
    {
        public Bitmap _bitmap;
        public int Width;
        public int Height;
        private BitmapData data;
        private int[] pixels;

        public FastBitmap(Bitmap bitmap)
        {
            _bitmap = bitmap;
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        // copies the pixels out, 32bpp ARGB
        public void Lock()
        {
            data = _bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            pixels = new int[Width * Height];
            for (int y = 0; y < Height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * Width, Width);
        }

        // writes the pixels back and releases the bitmap
        public void Unlock()
        {
            for (int y = 0; y < Height; y++)
                Marshal.Copy(pixels, y * Width, data.Scan0 + y * data.Stride, Width);
            _bitmap.UnlockBits(data);
        }

        public Color GetPixel(int x, int y)
        {
            return Color.FromArgb(pixels[y * Width + x]);
        }

        public void SetPixel(int x, int y, Color c)
        {
            pixels[y * Width + x] = c.ToArgb();
        }
    }
}
