/*
 * Checks the first-point searches of ImageProcess on bitmaps, FastBitmaps and Boards. It also
 * checks the SplitColor calls that keep pixels near a colour, fill rectangles, and split a
 * family-tree picture around a skeleton bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using DllBasicStruct;
using DllFastBitmap;
using Xunit;

namespace DllSplitImage.Tests
{
    public class PointAndColorTests
    {
        /// <summary>
        /// A null result prints as "none", so a missing point shows up plainly in the assertion
        /// message.
        /// </summary>
        static string At(POS pos)
        {
            return pos == null ? "none" : pos.iposX + "," + pos.iposY;
        }

        [Fact]
        public void FirstPointIsFoundColumnByColumn()
        {
            Bitmap light = Pictures.Draw(20, 20, Color.Black, Color.White,
                new Rectangle(5, 8, 1, 1), new Rectangle(5, 2, 1, 1), new Rectangle(12, 3, 1, 1));
            POS previous = new POS(6, 0, 20, 20, -10000000, 10000000);
            // The search runs column by column and top to bottom within a column. So (5, 2) comes
            // before (5, 8) in column 5, and before (12, 3).
            Assert.Equal("5,2", At(ImageProcess.getFirstPoint(light, null)));
            // With previous at (6, 0), column 5 lies behind the starting point, so (12, 3) is the
            // first found.
            Assert.Equal("12,3", At(ImageProcess.getFirstPoint(light, previous)));
            // The rectangle covers columns 4 to 6 and rows 1 to 3, and (5, 2) lies inside it.
            Assert.Equal("5,2", At(ImageProcess.getFirstPointInRect(light, new Rectangle(4, 1, 3, 3))));
            // The rectangle starts exactly at (5, 2), yet none is expected: a white point on its
            // left or top edge is not reported.
            Assert.Equal("none", At(ImageProcess.getFirstPointInRect(light, new Rectangle(5, 2, 2, 2))));

            Board board = new Board(light);
            // Marking one white cell and one black cell empty shows below that the overloads
            // taking a board pass over empty cells.
            board.m_Board[5, 2].type = Chess.ChessType.empty;
            board.m_Board[0, 0].type = Chess.ChessType.empty;
            FastBitmap fbmp = new FastBitmap(light);
            // The FastBitmap overloads read the copied pixels, so the copy must exist through Lock
            // before they are called.
            fbmp.Lock();
            Assert.Equal("12,3", At(ImageProcess.getFirstPoint(fbmp, previous)));
            // The flag picks the colour sought: true finds the first white point, (5, 2), and
            // false the first black one, (0, 0).
            Assert.Equal("5,2", At(ImageProcess.getFirstPoint(fbmp, null, true)));
            Assert.Equal("0,0", At(ImageProcess.getFirstPoint(fbmp, null, false)));
            // With the board, the emptied cells (5, 2) and (0, 0) are skipped, giving (5, 8) for
            // white and (0, 1) for black.
            Assert.Equal("5,8", At(ImageProcess.getFirstPoint(fbmp, null, true, board)));
            Assert.Equal("0,1", At(ImageProcess.getFirstPoint(fbmp, null, false, board)));
            fbmp.Unlock();
        }

        [Fact]
        public void SubBitmapKeepsPixelsNearTheColour()
        {
            Bitmap bmp = Pictures.Draw(30, 20, Color.White, Color.Red, new Rectangle(2, 2, 5, 5));
            bmp.SetPixel(10, 10, Color.FromArgb(240, 10, 10));
            bmp.SetPixel(12, 10, Color.Black);
            bmp.SetPixel(14, 10, Color.Blue);
            Bitmap red = SplitColor.getSubBitmap(bmp, Color.Red);
            Assert.True(Pictures.IsColor(red, 3, 3, Color.Red));
            // The pixel (240, 10, 10) counts as red and comes out pure red. Black at (12, 10) and
            // blue at (14, 10) come out white.
            Assert.True(Pictures.IsColor(red, 10, 10, Color.Red));
            Assert.True(Pictures.IsColor(red, 12, 10, Color.White));
            Assert.True(Pictures.IsColor(red, 14, 10, Color.White));

            // fillColor paints into the bitmap it is given, and (21, 11) lies inside (20, 10, 3,
            // 3).
            SplitColor.fillColor(red, new List<Rectangle> { new Rectangle(20, 10, 3, 3) }, Color.Green);
            Assert.True(Pictures.IsColor(red, 21, 11, Color.Green));
        }

        [Fact]
        public void FamilyTreeSplitsAroundTheSkeleton()
        {
            Color paper = Color.Yellow;
            Bitmap bone = Pictures.Draw(40, 40, Color.White, Color.Black, new Rectangle(20, 20, 1, 1));
            Bitmap tree = SplitColor.getTreeInFamilyTree(Pictures.Draw(40, 40, Color.Blue, Color.Blue), bone, paper);
            // With one skeleton pixel at (20, 20), the tree picture holds paper at (24, 24) and
            // keeps the source blue at (30, 30).
            Assert.True(Pictures.IsColor(tree, 24, 24, paper));
            Assert.True(Pictures.IsColor(tree, 30, 30, Color.Blue));

            // getCharInFamilyTree expects the reverse of the tree split at the same two pixels.
            Bitmap chars = SplitColor.getCharInFamilyTree(Pictures.Draw(40, 40, Color.Blue, Color.Blue), bone, paper);
            Assert.True(Pictures.IsColor(chars, 24, 24, Color.Blue));
            Assert.True(Pictures.IsColor(chars, 30, 30, paper));

            // With the skeleton, getSubBitmap keeps the source at (16, 16), 4 pixels from it on
            // each axis, and paints paper at (10, 10).
            Bitmap sub = SplitColor.getSubBitmap(Pictures.Draw(40, 40, Color.Blue, Color.Blue), bone, paper);
            Assert.True(Pictures.IsColor(sub, 16, 16, Color.Blue));
            Assert.True(Pictures.IsColor(sub, 10, 10, paper));
        }
    }
}
