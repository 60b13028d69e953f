/*
 * Pixel helpers that each return a bitmap: inverting colours, cropping a rectangle, sprinkling
 * black specks over bright pixels, and filling with one colour. The first three work on a new
 * bitmap and leave the input as it was. initColor paints over the bitmap it is given and returns
 * that same object, so the caller's picture changes.
 */
namespace DllImageUtil
{
    using DllFastBitmap;
    using System;
    using System.Drawing;

    public static class ImageUtil
    {
        // a new opaque bitmap, each channel 255 - value; the input is unchanged
        public static Bitmap antiColor(Bitmap bmp)
        {
            Bitmap newBmp = new Bitmap(bmp.Width, bmp.Height);
            FastBitmap src = new FastBitmap(bmp);
            FastBitmap dst = new FastBitmap(newBmp);
            src.Lock();
            dst.Lock();
            for (int x = 0; x < src.Width; x++)
                for (int y = 0; y < src.Height; y++)
                {
                    Color col = src.GetPixel(x, y);
                    // Color.FromArgb with three values sets alpha to 255, so any transparency is
                    // dropped; for example (10, 200, 255) becomes (245, 55, 0).
                    dst.SetPixel(x, y, Color.FromArgb(255 - col.R, 255 - col.G, 255 - col.B));
                }
            src.Unlock();
            // The destination must be unlocked before returning, because only Unlock copies the
            // written pixels into newBmp.
            dst.Unlock();
            return newBmp;
        }

        // the part of the picture inside rect; what lies beyond the picture stays empty
        public static Bitmap copyImage(Image img, Rectangle rect)
        {
            // A rect whose width or height is zero or less makes the Bitmap constructor throw.
            Bitmap newBmp = new Bitmap(rect.Width, rect.Height);
            Graphics g = Graphics.FromImage(newBmp);
            g.DrawImage(img, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            g.Dispose();
            return newBmp;
        }

        // a copy with a small random share of the bright pixels set black
        public static Bitmap randomRemoveSomePoint(Bitmap bmp)
        {
            Bitmap newBmp = new Bitmap(bmp);
            FastBitmap fbmp = new FastBitmap(newBmp);
            Random rdm = new Random();
            fbmp.Lock();
            for (int x = 0; x < fbmp.Width; x++)
                for (int y = 0; y < fbmp.Height; y++)
                {
                    Color col = fbmp.GetPixel(x, y);
                    // Next(100) returns 0 about once in a hundred calls, so roughly 1% of bright
                    // pixels turn black. A new Random on each call gives a different pattern from
                    // run to run.
                    if (col.R + col.G + col.B >= 300 && rdm.Next(100) == 0)
                        fbmp.SetPixel(x, y, Color.Black);
                }
            fbmp.Unlock();
            return newBmp;
        }

        /// <summary>
        /// The fill covers the whole bitmap, so any earlier content is lost.
        /// </summary>
        public static Bitmap initColor(Bitmap bmp, Color c)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(new SolidBrush(c), 0, 0, bmp.Width, bmp.Height);
            g.Dispose();
            return bmp;
        }
    }
}
