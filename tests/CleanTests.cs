/*
 * Checks the cleaning calls of ImageProcess on small drawn pictures. ClearVoice is called both
 * statically on a bitmap and on an instance through a PictureBox, and ClearGridLine through a
 * PictureBox. getGridLine and getNoGridLine_old split long thin lines from other shapes. Each test
 * draws rectangles with Pictures.Draw and then checks chosen pixels or counts white ones.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace DllSplitImage.Tests
{
    public class CleanTests
    {
        // a block of exactly 10 points and a speck of 9
        static readonly Rectangle[] blocks = { new Rectangle(5, 5, 2, 5), new Rectangle(20, 5, 3, 3) };

        /// <summary>
        /// Shows a form holding a PictureBox with the bitmap, so that the instance overloads can
        /// take the control. The form is disposed only after the call has returned its result.
        /// </summary>
        static Bitmap ClearInPictureBox(Bitmap bmp, bool gridLine)
        {
            using (Form form = new Form())
            {
                PictureBox picbox = new PictureBox();
                picbox.Image = bmp;
                form.Controls.Add(picbox);
                form.Show();
                return gridLine ? new ImageProcess().ClearGridLine(picbox) : new ImageProcess().ClearVoice(picbox, 10);
            }
        }

        [Fact]
        public void ClearVoiceKeepsBlocksOfMaxVoiceSize()
        {
            // Dark shapes on white: the 10-point block at (6, 9) stays black and the 9-point speck
            // at (21, 6) turns white. So a limit of 10 keeps a block of exactly 10 points.
            Bitmap cleared = ImageProcess.ClearVoice(Pictures.Draw(30, 20, Color.White, Color.Black, blocks), 10);
            Assert.True(Pictures.IsColor(cleared, 6, 9, Color.Black));
            Assert.True(Pictures.IsColor(cleared, 21, 6, Color.White));

            // Light shapes on black go in, and the result is expected dark on white. The
            // background corner and the removed speck read white, and the kept block reads black.
            cleared = ClearInPictureBox(Pictures.Draw(30, 20, Color.Black, Color.White, blocks), false);
            Assert.True(Pictures.IsColor(cleared, 6, 9, Color.Black));
            Assert.True(Pictures.IsColor(cleared, 21, 6, Color.White));
            Assert.True(Pictures.IsColor(cleared, 0, 0, Color.White));

            // squares touching at a corner are two blocks of 9 here
            cleared = ImageProcess.ClearVoice(Pictures.Draw(30, 20, Color.White, Color.Black,
                new Rectangle(0, 0, 3, 3), new Rectangle(3, 3, 3, 3)), 10);
            // If the diagonal joined the squares, they would form one block of 18 points, and (1,
            // 1) would stay black.
            Assert.True(Pictures.IsColor(cleared, 1, 1, Color.White));
        }

        [Fact]
        public void ClearGridLineKeepsBlocksOfTenPoints()
        {
            // ClearGridLine gives the same outcome as ClearVoice with a limit of 10: the 10-point
            // block stays black and the 9-point speck becomes white.
            Bitmap cleared = ClearInPictureBox(Pictures.Draw(30, 20, Color.Black, Color.White, blocks), true);
            Assert.True(Pictures.IsColor(cleared, 6, 9, Color.Black));
            Assert.True(Pictures.IsColor(cleared, 21, 6, Color.White));
        }

        /// <summary>
        /// Right and bottom edges are excluded, so a fully white 20x20 rectangle counts 400.
        /// </summary>
        static int CountWhite(Bitmap bmp, Rectangle rect)
        {
            int count = 0;
            for (int x = rect.Left; x < rect.Right; x++)
                for (int y = rect.Top; y < rect.Bottom; y++)
                    if (Pictures.IsColor(bmp, x, y, Color.White)) count++;
            return count;
        }

        [Fact]
        public void GridLinesAndCharactersAreSeparated()
        {
            Rectangle longLine = new Rectangle(10, 10, 250, 3);
            Rectangle thinLine = new Rectangle(10, 50, 60, 3);
            Rectangle thickLine = new Rectangle(10, 80, 60, 11);
            Rectangle character = new Rectangle(100, 100, 20, 20);
            Bitmap light = Pictures.Draw(300, 300, Color.Black, Color.White, longLine, thinLine, thickLine, character);
            List<Rectangle> rects;

            Bitmap grid = new ImageProcess().getGridLine(light, out rects);
            // Only the long and the thin line count as grid lines. Most of their pixels must stay
            // white, more than 600 of 750 and more than 150 of 180. The 11-pixel-thick bar and the
            // square keep none.
            Assert.Equal(2, rects.Count);
            Assert.True(CountWhite(grid, longLine) > 600);
            Assert.True(CountWhite(grid, thinLine) > 150);
            Assert.Equal(0, CountWhite(grid, thickLine));
            Assert.Equal(0, CountWhite(grid, character));

            // The opposite split returns only the thick bar and the square, with sizes of max
            // minus min, so 60x11 is reported as 59x10. The square keeps all 400 pixels and the
            // long line is gone.
            Bitmap chars = new ImageProcess().getNoGridLine_old(light, out rects, 20);
            Assert.Equal(new[] { new Rectangle(10, 80, 59, 10), new Rectangle(100, 100, 19, 19) }, rects);
            Assert.Equal(400, CountWhite(chars, character));
            Assert.Equal(0, CountWhite(chars, longLine));
        }
    }
}
