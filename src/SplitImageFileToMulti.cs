namespace DllSplitImage
{
    using DllImageUtil;
    using System.Collections.Generic;
    using System.Drawing;

    public class SplitImageFileToMulti
    {
        // 16 tiles of Width/4 x Height/4, column by column: tile k starts at ((k/4)*w, (k%4)*h)
        public static List<Bitmap> simplelySplitImage2Sixteen(Bitmap bmp)
        {
            List<Bitmap> bmpList = new List<Bitmap>();
            int w = bmp.Width / 4;
            int h = bmp.Height / 4;
            for (int k = 0; k < 16; k++)
            {
                bmpList.Add(ImageUtil.copyImage(bmp, new Rectangle((k / 4) * w, (k % 4) * h, w, h)));
            }
            return bmpList;
        }
    }
}
