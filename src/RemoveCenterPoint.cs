namespace DllRemoveCenterPoint
{
    using DllFastBitmap;
    using System.Drawing;

    public class RemoveCenterPoint
    {
        // sets black every bright pixel whose four neighbours are all bright, judged on the
        // picture as given, so a filled area keeps only its outline
        public static Bitmap removeCenterPoint(Bitmap bmp)
        {
            Bitmap newBmp = new Bitmap(bmp);
            FastBitmap src = new FastBitmap(bmp);
            FastBitmap dst = new FastBitmap(newBmp);
            src.Lock();
            dst.Lock();
            for (int x = 1; x < src.Width - 1; x++)
                for (int y = 1; y < src.Height - 1; y++)
                {
                    if (isBright(src, x, y) && isBright(src, x - 1, y) && isBright(src, x + 1, y)
                        && isBright(src, x, y - 1) && isBright(src, x, y + 1))
                        dst.SetPixel(x, y, Color.Black);
                }
            src.Unlock();
            dst.Unlock();
            return newBmp;
        }

        static bool isBright(FastBitmap fbmp, int x, int y)
        {
            Color col = fbmp.GetPixel(x, y);
            return col.R + col.G + col.B >= 300;
        }
    }
}
