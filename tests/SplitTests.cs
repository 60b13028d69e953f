/*
 * Checks block splitting end to end. It covers the ImageProcess entry points that give one
 * rectangle per block, and the 16-tile and threaded variants whose rectangles must come back in
 * whole-picture coordinates. It also covers the large-block filters, the size limit that marks a
 * board as blocked, and the connectivity rules of BlockAnalysis. Expected rectangles use max minus
 * min, so a 10x10 square is 9x9.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DllBasicStruct;
using DllBlockAnalysis;
using DllDetailRect;
using Xunit;

namespace DllSplitImage.Tests
{
    public class SplitTests
    {
        static readonly Rectangle[] squares = { new Rectangle(5, 5, 10, 10), new Rectangle(30, 20, 20, 10) };
        // getBlockRect gives max minus min
        static readonly Rectangle[] expected = { new Rectangle(5, 5, 9, 9), new Rectangle(30, 20, 19, 9) };

        [Fact]
        public void SplitGivesOneRectanglePerBlock()
        {
            Bitmap dark = Pictures.Draw(60, 40, Color.White, Color.Black, squares);
            // Dark squares on white give the rectangles in the order of the squares.
            Assert.Equal(expected, new ImageProcess().splitImage(dark));

            List<Rectangle> rects;
            // The same rectangles come back through the out parameter of
            // splitImageWithoutReturnImg.
            new ImageProcess().splitImageWithoutReturnImg(dark, out rects, false, null, false, false);
            Assert.Equal(expected, rects);

            Bitmap light = Pictures.Draw(60, 40, Color.Black, Color.White, squares);
            // Light squares on black give the same rectangles here that dark squares gave above.
            // The 10x10 square carries all 100 of its points.
            List<RectPosList> rectPosList = new ImageProcess().splitImageToRectPosList(light);
            Assert.Equal(expected, rectPosList.Select(r => r.rect));
            Assert.Equal(100, rectPosList[0].posList.Count);

            // The points need not fit the stated picture height for getBlockRect, which works from
            // coordinates alone.
            List<POS> far = new List<POS> { new POS(10005, 3, 20000, 10, -10000000, 10000000), new POS(10008, 4, 20000, 10, -10000000, 10000000) };
            // x 10005 and 10008 give width 3, and y 3 and 4 give height 1. The rectangle starts at
            // the smallest x and y.
            Assert.Equal(new Rectangle(10005, 3, 3, 1), ImageProcess.getBlockRect(far));
        }

        [Fact]
        public void SplitWithDetailTableOutlinesSmallOrLargeBlocks()
        {
            Bitmap light = Pictures.Draw(300, 60, Color.Black, Color.White,
                new Rectangle(5, 5, 10, 10), new Rectangle(30, 30, 250, 10));
            string id = DetailRectUtil.genNewDetailRectList();
            List<Rectangle> rects;

            // The 10x10 square is marked red at its corner (5, 5). The 250-wide bar stays white at
            // (30, 30) and at (200, 35).
            Bitmap shown = new ImageProcess().splitImage("a", light, out rects, false, id, false, false);
            Assert.Equal(new[] { new Rectangle(5, 5, 9, 9), new Rectangle(30, 30, 249, 9) }, rects);
            // Each of the two blocks adds one DetailRect to the list registered under id.
            Assert.Equal(2, ((List<DetailRect>)DetailRectUtil.detailRectListTalble[id]).Count);
            Assert.True(Pictures.IsColor(shown, 5, 5, Color.Red));
            Assert.True(Pictures.IsColor(shown, 30, 30, Color.White));
            Assert.True(Pictures.IsColor(shown, 200, 35, Color.White));

            // With the fourth argument true, the marking is reversed: the bar's corner (30, 30)
            // turns red and the square's corner (5, 5) turns black.
            shown = new ImageProcess().splitImage_slow("a", light, out rects, true, id, false, false);
            Assert.Equal(new[] { new Rectangle(5, 5, 9, 9), new Rectangle(30, 30, 249, 9) }, rects);
            // The same id collects four entries after the second split, two from each call.
            Assert.Equal(4, ((List<DetailRect>)DetailRectUtil.detailRectListTalble[id]).Count);
            Assert.True(Pictures.IsColor(shown, 5, 5, Color.Black));
            Assert.True(Pictures.IsColor(shown, 30, 30, Color.Red));
        }

        [Fact]
        public void SixteenTilesGiveWholePictureRectangles()
        {
            // tiles of 100 x 100, column by column: tile 6 is x 100.., y 200..
            Bitmap light = Pictures.Draw(400, 400, Color.Black, Color.White,
                new Rectangle(120, 220, 20, 20), new Rectangle(20, 20, 10, 10), new Rectangle(310, 50, 10, 10));
            // Rectangles come in tile order, tiles 0, 6 and 12, shifted by each tile's corner. So
            // the square in tile 6 is reported at (120, 220) and not at (20, 20).
            List<Rectangle> rects = new ImageProcess().splitImageByFirstSplitToSixeen(light);
            Assert.Equal(new[] { new Rectangle(20, 20, 9, 9), new Rectangle(120, 220, 19, 19), new Rectangle(310, 50, 9, 9) }, rects);
        }

        [Fact]
        public void ThreadedSplitShiftsStripsToWholePicture()
        {
            // three threads give strips of 31 rows
            Bitmap light = Pictures.Draw(100, 90, Color.Black, Color.White,
                new Rectangle(10, 5, 10, 10), new Rectangle(50, 40, 10, 10), new Rectangle(20, 70, 10, 10));
            // Each square lies wholly inside one strip, so no block is cut. Results are sorted by
            // X so the check does not depend on the order the list is filled.
            Rectangle[] blocks = { new Rectangle(10, 5, 9, 9), new Rectangle(20, 70, 9, 9), new Rectangle(50, 40, 9, 9) };

            SplitImageByThread one = new SplitImageByThread(false, false, false, light, null);
            one.splitImage(1);
            Assert.Equal(blocks, one.rectListList.OrderBy(r => r.X));

            string id = DetailRectUtil.genNewDetailRectList();
            SplitImageByThread three = new SplitImageByThread(false, false, false, light, id);
            three.splitImage(3);
            Assert.Equal(blocks, three.rectListList.OrderBy(r => r.X));
            // With an id given, each of the three blocks adds one DetailRect.
            Assert.Equal(3, ((List<DetailRect>)DetailRectUtil.detailRectListTalble[id]).Count);
        }

        [Fact]
        public void LargeBlockPictureKeepsOnlyLargeBlocks()
        {
            // Deleting first makes the later Exists check prove that this call wrote the file.
            // File.Delete does not throw when the file is missing, but it does throw when its
            // folder does not exist.
            File.Delete("d:\\temp\\largeBlockBeforeFixConn.jpg");
            Bitmap light = Pictures.Draw(300, 300, Color.Black, Color.White,
                new Rectangle(10, 10, 250, 20), new Rectangle(10, 100, 20, 20));
            // The 250x20 bar stays white at (200, 20), and the 20x20 square is blacked out at (20,
            // 110).
            Bitmap large = new ImageProcess().splitImgAndGetLargeBlock(light);
            Assert.True(Pictures.IsColor(large, 200, 20, Color.White));
            Assert.True(Pictures.IsColor(large, 20, 110, Color.Black));
            Assert.True(File.Exists("d:\\temp\\largeBlockBeforeFixConn.jpg"));

            // a tall bar on the left and a wide bar on top; the middle half is blacked out
            Rectangle[] bars = { new Rectangle(10, 30, 10, 360), new Rectangle(30, 10, 360, 10) };
            // keepLeftAndRight keeps the tall left bar white at (15, 200) and blacks out the top
            // bar's far end at (350, 15).
            large = new ImageProcess().splitImgAndGetLargeBlock_fast_keepLeftAndRight(
                Pictures.Draw(400, 400, Color.Black, Color.White, bars));
            Assert.True(Pictures.IsColor(large, 15, 200, Color.White));
            Assert.True(Pictures.IsColor(large, 350, 15, Color.Black));
            // keepUpAndDown does the reverse: the lower part of the tall bar at (15, 350) goes
            // black, and the top bar's end stays white.
            large = new ImageProcess().splitImgAndGetLargeBlock_fast_keepUpAndDown(
                Pictures.Draw(400, 400, Color.Black, Color.White, bars));
            Assert.True(Pictures.IsColor(large, 15, 350, Color.Black));
            Assert.True(Pictures.IsColor(large, 350, 15, Color.White));
        }

        [Fact]
        public void BlockSizeAndSizeLimit()
        {
            Bitmap dark = Pictures.Draw(60, 40, Color.White, Color.Black, squares);
            ImageProcess ip = new ImageProcess();
            // (35, 25) lies in the 20x10 square, so its block has 200 points.
            Assert.Equal(200, ip.getBlockPointCount(dark, new Point(35, 25)));

            ip.splitImage(dark);
            Assert.False(ip.checkBoardIsBlockedState());
            POS seed = new POS(5, 5, 60, 40, -10000000, 10000000);
            // A limit of 50 on the 100-point square stops the walk at 50 points and sets IsBlocked
            // on the seed's cell.
            Assert.Equal(50, new BlockAnalysis(ip.board).getBlock(ip.board, seed, 50, 0).Count);
            // The flag set by the limited walk is what makes the board read as blocked now, while
            // the earlier split left it unblocked.
            Assert.True(ip.checkBoardIsBlockedState());
        }

        [Fact]
        public void BlockConnectivityRules()
        {
            // two squares touching at a corner, and a third one pixel right of the second
            Board board = new Board(Pictures.Draw(40, 20, Color.Black, Color.White,
                new Rectangle(0, 0, 5, 5), new Rectangle(5, 5, 5, 5), new Rectangle(11, 5, 5, 5)));
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);
            POS seed = new POS(0, 0, 40, 20, -10000000, 10000000);
            // The 8-neighbour walk joins the second square through the corner (4, 4) to (5, 5),
            // giving 50 points. The one-column gap at x 10 stops it before the third square.
            Assert.Equal(50, blockAnalysis.getBlock(board, seed, 1000, 0).Count);
            // Through the 4 neighbours only, the corner contact does not join, leaving the first
            // square's 25 points.
            Assert.Equal(25, blockAnalysis.getBlock_rigid(board, seed, 1000).Count);
            Assert.Equal(50, blockAnalysis.getBlock4Vector(ref board, seed, 1000, 1).Count);
            // Step 2 allows offsets of up to 2 on each axis, so x 9 reaches x 11 across the gap,
            // giving 75 points.
            Assert.Equal(75, blockAnalysis.getBlock4Vector(ref board, seed, 1000, 2).Count);
            // None of these walks reached its limit of 1000, so the seed's cell is not marked
            // blocked.
            Assert.False(board.m_Board[0, 0].IsBlocked);
        }
    }
}
