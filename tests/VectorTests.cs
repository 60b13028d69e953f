/*
 * Checks vector conversion, drawing and grid-line splitting on small bitmaps built by
 * Pictures.Draw, judging results by node coordinates, rectangles and pixel colours read back with
 * Pictures.IsColor. VectorsAndLinesAreDrawnToFile writes to and rereads one fixed bitmap path on
 * drive d:.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DllBasicStruct;
using DllConvertToVector;
using Xunit;

namespace DllSplitImage.Tests
{
    public class VectorTests
    {
        /// <summary>
        /// Fixes the last four POS constructor arguments so tests vary only x and y.
        /// </summary>
        static POS Pos(int x, int y)
        {
            return new POS(x, y, 100, 100, -10000000, 10000000);
        }

        [Fact]
        public void ImageBecomesPolylinesAlongItsEdges()
        {
            // The black square spans 30 to 69 inclusive on both axes, which gives the corners
            // checked below.
            Bitmap dark = Pictures.Draw(100, 100, Color.White, Color.Black, new Rectangle(30, 30, 40, 40));
            List<List<POS>> vectorListList = new ImageProcess().convertImgToVector(dark, 20, 10, 1, 5, "debug", 3, 30, 1);

            Assert.NotEmpty(vectorListList);
            List<POS> nodes = vectorListList.SelectMany(v => v).ToList();
            // Each polyline must have at least two nodes and fewer than 40.
            Assert.True(vectorListList.All(v => v.Count > 1 && v.Count < 40));
            foreach (Point corner in new[] { new Point(30, 30), new Point(69, 30), new Point(30, 69), new Point(69, 69) })
                Assert.Contains(nodes, p => Math.Abs(p.iposX - corner.X) <= 3 && Math.Abs(p.iposY - corner.Y) <= 3);

            // A blank 19x50 bitmap must give no polylines.
            Assert.Empty(new ImageProcess().convertImgToVector(new Bitmap(19, 50), 20, 10, 1, 5, "debug", 3, 30, 1));
        }

        [Fact]
        public void ConvertToVectorKeepsTurnsOverDegree()
        {
            List<POS> stroke = new List<POS>();
            // Builds an L of 41 points whose right-angle turn is at (20,0).
            for (int x = 0; x <= 20; x++) stroke.Add(Pos(x, 0));
            for (int y = 1; y <= 20; y++) stroke.Add(Pos(20, y));

            // With 30 as the last argument the 90-degree turn is kept as a node; with 100 only the
            // endpoints remain.
            List<POS> nodes = ConvertToVector.convertToVector(stroke, 2, 30);
            Assert.Equal(new[] { "0,0", "20,0", "20,20" }, nodes.Select(p => p.iposX + "," + p.iposY));
            nodes = ConvertToVector.convertToVector(stroke, 2, 100);
            Assert.Equal(new[] { "0,0", "20,20" }, nodes.Select(p => p.iposX + "," + p.iposY));
        }

        [Fact]
        public void VectorsAndLinesAreDrawnToFile()
        {
            // Deleting first means the reads below cannot pass on a file left by an earlier run.
            File.Delete("d:\\vectorGraph.bmp");
            List<List<POS>> vectorListList = new List<List<POS>> { new List<POS> { Pos(10, 10), Pos(100, 10) } };
            new ImageProcess().drawVectorList(vectorListList, 1, 0);
            // (50,10) lies on the drawn segment from (10,10) to (100,10).
            using (Bitmap drawn = new Bitmap("d:\\vectorGraph.bmp"))
                Assert.True(Pictures.IsColor(drawn, 50, 10, Color.Red));

            // the first line of the list is not drawn
            List<Line> lines = new List<Line> {
                new Line { p1 = new Point(10, 80), p2 = new Point(100, 80) },
                new Line { p1 = new Point(10, 50), p2 = new Point(100, 50) } };
            ImageProcess.drawChineseStructList(lines, 2);
            using (Bitmap drawn = new Bitmap("d:\\vectorGraph.bmp"))
            {
                // Checks use doubled coordinates, matching the 2 passed above: y 50 becomes 100,
                // and the undrawn y 80 would be 160.
                Assert.True(Pictures.IsColor(drawn, 100, 100, Color.Blue));
                Assert.False(Pictures.IsColor(drawn, 100, 160, Color.Blue));
            }
        }

        [Fact]
        public void GridLineSplitCutsAtBends()
        {
            // A white L on black: a vertical run at x 20 from y 10 to 60 meets a horizontal run at
            // y 60 from x 20 to 80.
            Bitmap light = Pictures.Draw(100, 100, Color.Black, Color.White,
                new Rectangle(20, 10, 1, 51), new Rectangle(20, 60, 61, 1));
            List<Rectangle> rects;
            List<POS> features;
            new ImageProcess().splitImage_GridLine(light, out rects, null, "debug", false, false, out features);
            // The split at the bend gives a height-50 and a width-60 rectangle, each one pixel
            // shorter than drawn.
            Assert.Equal(new[] { new Rectangle(20, 10, 1, 50), new Rectangle(20, 60, 60, 1) }, rects);
            Assert.Contains(features, p => p.iposX == 20 && p.iposY == 60);

            light = Pictures.Draw(100, 100, Color.Black, Color.White, new Rectangle(10, 30, 70, 1));
            new ImageProcess().splitImage_GridLine(light, out rects, null, "debug", false, false, out features);
            // A straight 70-pixel line gives one 69-wide rectangle and exactly two features.
            Assert.Equal(new[] { new Rectangle(10, 30, 69, 1) }, rects);
            Assert.Equal(2, features.Count);
        }
    }
}
