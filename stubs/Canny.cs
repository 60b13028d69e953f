// Stand-in for the outside Canny edge library CannyEdgeDetectionCSharp, which no registry
// here serves: only what DllSplitImage calls, written from those calls.
namespace CannyEdgeDetectionCSharp
{
    using System.Drawing;

    public class Canny
    {
        // non-zero on edge pixels, indexed [x, y]
        public int[,] EdgeMap;

        // the edges white on black
        public Image DisplayImage(int[,] map)
        {
            int width = map.GetLength(0);
            int height = map.GetLength(1);
            Bitmap bmp = new Bitmap(width, height);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    bmp.SetPixel(x, y, map[x, y] != 0 ? Color.White : Color.Black);
            return bmp;
        }
    }
}
