// Stand-in for the outside Canny edge library CannyEdgeDetectionCSharp, which no registry
// here serves: only what DllSplitImage calls, written from those calls.
namespace CannyEdgeDetectionCSharp
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class CannyFast : Canny
    {
        // grey levels, Gaussian smoothing, gradient, non-maximum suppression, then hysteresis:
        // edges above TH, and those above TL joined to them
        public CannyFast(Bitmap img, float TH, float TL, int MaskSize, float Sigma)
        {
            int width = img.Width;
            int height = img.Height;
            double[,] grey = new double[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    Color col = img.GetPixel(x, y);
                    grey[x, y] = (col.R + col.G + col.B) / 3.0;
                }

            // MaskSize x MaskSize Gaussian kernel
            int half = MaskSize / 2;
            double[,] kernel = new double[MaskSize, MaskSize];
            double sum = 0;
            for (int i = 0; i < MaskSize; i++)
                for (int j = 0; j < MaskSize; j++)
                {
                    kernel[i, j] = Math.Exp(-((i - half) * (i - half) + (j - half) * (j - half)) / (2.0 * Sigma * Sigma));
                    sum += kernel[i, j];
                }
            double[,] smooth = new double[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    double v = 0;
                    for (int i = 0; i < MaskSize; i++)
                        for (int j = 0; j < MaskSize; j++)
                        {
                            int xx = Math.Min(width - 1, Math.Max(0, x + i - half));
                            int yy = Math.Min(height - 1, Math.Max(0, y + j - half));
                            v += kernel[i, j] * grey[xx, yy];
                        }
                    smooth[x, y] = v / sum;
                }

            // Sobel gradient, its direction rounded to 0, 45, 90 or 135 degrees
            double[,] magnitude = new double[width, height];
            int[,] direction = new int[width, height];
            for (int x = 1; x < width - 1; x++)
                for (int y = 1; y < height - 1; y++)
                {
                    double gx = smooth[x + 1, y - 1] + 2 * smooth[x + 1, y] + smooth[x + 1, y + 1]
                        - smooth[x - 1, y - 1] - 2 * smooth[x - 1, y] - smooth[x - 1, y + 1];
                    double gy = smooth[x - 1, y + 1] + 2 * smooth[x, y + 1] + smooth[x + 1, y + 1]
                        - smooth[x - 1, y - 1] - 2 * smooth[x, y - 1] - smooth[x + 1, y - 1];
                    magnitude[x, y] = Math.Sqrt(gx * gx + gy * gy);
                    double angle = Math.Atan2(gy, gx) * 180 / Math.PI;
                    if (angle < 0) angle += 180;
                    direction[x, y] = ((int)Math.Round(angle / 45)) % 4;
                }

            // non-maximum suppression along the gradient; of two equal pixels the one farther along it stays
            int[,] stepX = { { 1, 0 }, { 1, 1 }, { 0, 1 }, { -1, 1 } };
            double[,] thin = new double[width, height];
            for (int x = 1; x < width - 1; x++)
                for (int y = 1; y < height - 1; y++)
                {
                    int dx = stepX[direction[x, y], 0];
                    int dy = stepX[direction[x, y], 1];
                    double m = magnitude[x, y];
                    if (m > magnitude[x + dx, y + dy] && m >= magnitude[x - dx, y - dy])
                        thin[x, y] = m;
                }

            // hysteresis
            EdgeMap = new int[width, height];
            Stack<Point> stack = new Stack<Point>();
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    if (thin[x, y] > TH)
                    {
                        EdgeMap[x, y] = 255;
                        stack.Push(new Point(x, y));
                    }
            while (stack.Count > 0)
            {
                Point p = stack.Pop();
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        int x = p.X + dx;
                        int y = p.Y + dy;
                        if (x < 0 || y < 0 || x >= width || y >= height) continue;
                        if (EdgeMap[x, y] == 0 && thin[x, y] > TL)
                        {
                            EdgeMap[x, y] = 255;
                            stack.Push(new Point(x, y));
                        }
                    }
            }
        }
    }
}
