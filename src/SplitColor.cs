/*
 * Separates a scanned image by colour and by a skeleton mask, working pixel by pixel with GetPixel
 * and SetPixel. fillColor paints rectangles onto the bitmap it is given. The two-argument
 * getSubBitmap keeps the pixels near one colour on a white canvas. The skeleton methods treat
 * every non-white pixel of boneBmp as the centre of an 11x11 square: getTreeInFamilyTree paints
 * those squares over srcBmp with the paper colour, while getCharInFamilyTree and the
 * three-argument getSubBitmap copy srcBmp's pixels inside them onto a paper-coloured canvas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DllSplitImage
{
    public class SplitColor
    {   
        /// <summary>
        /// Draws straight onto map and returns that same object, so the caller's bitmap changes. An
        /// empty list returns it unchanged, and Graphics.FromImage throws for indexed-pixel
        /// formats.
        /// </summary>
        public static Bitmap fillColor(Bitmap map, List<Rectangle> rectList, Color c)
        {
            Graphics g = Graphics.FromImage(map);
            Brush brush = new SolidBrush(c);
            for (int i = 0; i < rectList.Count; i++) {
                g.FillRectangle(brush, rectList[i]);
            }
            brush.Dispose();
            g.Dispose();
            return map;
        }
        

        //从位图里面分别把相同颜色的部分，抽出来
        public static Bitmap getSubBitmap(Bitmap bmp, Color c) {
            // The canvas starts white, so every pixel that fails the colour test stays white.
            Bitmap newBmp = new Bitmap(bmp.Width, bmp.Height);
            Graphics newGraphics = Graphics.FromImage(newBmp);
            newGraphics.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp.Width, bmp.Height));
            newGraphics.Dispose();
            for (int i = 0; i < bmp.Width; i++) {
                for (int j = 0; j < bmp.Height; j++)
                {
                    Color pixelColor = bmp.GetPixel(i, j);
                    // The absolute channel differences are summed, so opposite differences do not cancel.
                    int colorDiff = Math.Abs(c.R - pixelColor.R) + Math.Abs(c.G - pixelColor.G) + Math.Abs(c.B - pixelColor.B);
                    // With c = (200,0,0), the pixel (190,20,10) gives 10+20+10 = 40 and is kept,
                    // but (180,20,10) gives 50 and stays white. Kept pixels are written as c
                    // itself, not as their own colour.
                    if (colorDiff < 45) {
                        newBmp.SetPixel(i, j, c);
                    }
                }
            }
            return newBmp;
        }
        //得到该族谱的树结构
        public static Bitmap getTreeInFamilyTree(Bitmap srcBmp, Bitmap boneBmp, Color paperColor) {
            // The loop runs over srcBmp's size but reads the skeleton from boneBmp, and it changes
            // srcBmp in place.
            for (int i = 0; i < srcBmp.Width; i++) {
                for (int j = 0; j < srcBmp.Height; j++)
                {
                    Color pixelColor = boneBmp.GetPixel(i, j); //骨架
                    // Only pure white counts as background, so near-white pixels also grow
                    // squares. Alpha is ignored.
                    if (pixelColor.R != 255 || pixelColor.G != 255 || pixelColor.B != 255) {  //如果不是白色，就胖大一下
                        // Offsets from -5 to 5 make an 11x11 square around the skeleton pixel. For
                        // the pixel (2,3), x runs from -3 to 7 and y from -2 to 8, and clipping
                        // leaves x 0..7 and y 0..8.
                        for (int m = -5; m <= 5; m++) {
                            for (int n = -5; n <= 5; n++) {
                                int m1 = i + m, n1 = j + n;
                                // boneBmp must be at least as large as srcBmp, or GetPixel throws.
                                if (m1 >= 0 && n1 >= 0 && m1 < srcBmp.Width && n1 < srcBmp.Height) {
                                    srcBmp.SetPixel(m1, n1, paperColor);
                                }
                            }
                        }
                    }
                }
            }
            // Overlapping squares only repaint the same paper colour, so the result does not
            // depend on the order of the skeleton pixels.
            return srcBmp;
        }



        //得到该族谱的文字图片
        public static Bitmap getCharInFamilyTree(Bitmap srcBmp, Bitmap boneBmp, Color paperColor)
        {
            // Everything outside the skeleton squares stays the paper colour.
            Bitmap newBmp = new Bitmap(srcBmp.Width, srcBmp.Height);

            Graphics newGraphics = Graphics.FromImage(newBmp);
            SolidBrush paperBrush = new SolidBrush(paperColor);
            newGraphics.FillRectangle(paperBrush, new Rectangle(0, 0, srcBmp.Width, srcBmp.Height));
            paperBrush.Dispose();
            newGraphics.Dispose();
            for (int i = 0; i < srcBmp.Width; i++)
            {
                for (int j = 0; j < srcBmp.Height; j++)
                {
                    Color pixelColor = boneBmp.GetPixel(i, j); //骨架
                    if (pixelColor.R != 255 || pixelColor.G != 255 || pixelColor.B != 255)
                    {  //如果不是白色，就胖大一下
                        for (int m = -5; m <= 5; m++)
                        {
                            for (int n = -5; n <= 5; n++)
                            {
                                int m1 = i + m, n1 = j + n;
                                if (m1 >= 0 && n1 >= 0 && m1 < srcBmp.Width && n1 < srcBmp.Height)
                                {
                                    // Pixels are read from srcBmp, which this method never
                                    // changes, so overlapping squares copy the same value whatever
                                    // the order.
                                    Color srcColor = srcBmp.GetPixel(m1, n1);
                                    newBmp.SetPixel(m1, n1, srcColor);
                                }
                            }
                        }
                    }
                }
            }
            return newBmp;
        }


        //得到一副图片在原图上方
        public static Bitmap getSubBitmap(Bitmap srcBmp, Bitmap boneBmp, Color paperColor)
        {
            // This overload does the same work as getCharInFamilyTree: paper canvas, 11x11 squares
            // around non-white skeleton pixels, source pixels copied inside them.
            Bitmap newBmp = new Bitmap(srcBmp.Width, srcBmp.Height);

            Graphics newGraphics = Graphics.FromImage(newBmp);
            SolidBrush paperBrush = new SolidBrush(paperColor);
            newGraphics.FillRectangle(paperBrush, new Rectangle(0, 0, srcBmp.Width, srcBmp.Height));
            paperBrush.Dispose();
            newGraphics.Dispose();
            for (int i = 0; i < srcBmp.Width; i++)
            {
                for (int j = 0; j < srcBmp.Height; j++)
                {
                    Color pixelColor = boneBmp.GetPixel(i, j); //骨架
                    if (pixelColor.R != 255 || pixelColor.G != 255 || pixelColor.B != 255)
                    {  //如果不是白色，就胖大一下
                        for (int m = -5; m <= 5; m++)
                        {
                            for (int n = -5; n <= 5; n++)
                            {
                                int m1 = i + m, n1 = j + n;
                                if (m1 >= 0 && n1 >= 0 && m1 < srcBmp.Width && n1 < srcBmp.Height)
                                {
                                    Color srcColor = srcBmp.GetPixel(m1, n1);
                                    newBmp.SetPixel(m1, n1, srcColor);
                                }
                            }
                        }
                    }
                }
            }
            return newBmp;
        }

    }
}
