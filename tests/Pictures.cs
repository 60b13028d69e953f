/*
 * Drawing and pixel-comparison helpers shared by the test classes.
 */
using System.Drawing;

namespace DllSplitImage.Tests
{
    // pictures drawn in memory for the tests
    static class Pictures
    {
        /// <summary>
        /// Clears the whole bitmap to back, then fills each rectangle with fore, so a later
        /// rectangle covers an earlier one where they overlap.
        /// </summary>
        public static Bitmap Draw(int width, int height, Color back, Color fore, params Rectangle[] rects)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(back);
                foreach (Rectangle r in rects)
                    g.FillRectangle(new SolidBrush(fore), r);
            }
            return bmp;
        }

        /// <summary>
        /// Compares ARGB values, because Color.Equals would treat the named Color.White as
        /// different from a pixel read back as 255, 255, 255, 255.
        /// </summary>
        public static bool IsColor(Bitmap bmp, int x, int y, Color c)
        {
            return bmp.GetPixel(x, y).ToArgb() == c.ToArgb();
        }
    }
}
