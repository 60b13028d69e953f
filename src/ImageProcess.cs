/*
 * Finds connected blocks of pixels in bitmaps and turns them into bounding rectangles, point
 * lists, filtered images or vector polylines. Nearly every method runs the same loop:
 * getFirstPoint scans column by column for a seed pixel above a brightness threshold, or below one
 * in the dark-seed overloads. BlockAnalysis then grows the block around that seed on a Board built
 * from the image. The block's pixels are painted over on the scanned bitmap so the next scan
 * passes them, and the loop ends when no seed remains. Each block is kept or filtered by size or
 * shape, and may be drawn onto a separate display bitmap or recorded in a rectangle list, a shared
 * DetailRect list or a vector list. The board field holds the Board stored by the most recent such
 * call, and checkBoardIsBlockedState reads it.
 */
namespace DllSplitImage
{
    using DllBasicStruct;
    using DllBlockAnalysis;
    using DllBendLineManage;
    using DllFastBitmap;
    using DllImageUtil;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using DllRemoveCenterPoint;
    using DllDetailRect;
    using DllConvertToVector;

    /// <summary>
    /// Apart from the board field, the methods share no state; each one builds its own working copy
    /// of the image, its own display bitmap and its own BlockAnalysis.
    /// </summary>
    public class ImageProcess
    {

        /// <summary>
        /// Replaced on each call of convertCannyImgToVector, splitImage_slow,
        /// splitImageWithoutReturnImg, getBlockPointCount, splitImgAndGetLargeBlock, both
        /// splitImage overloads, splitImageToRectPosList and splitImage_GridLine. It stays null
        /// until one of them runs.
        /// </summary>
        public Board board;

        // splits the image in a 4x4 block
        // return the rectangles in non image size
        public List<Rectangle> splitImageByFirstSplitToSixeen(Bitmap picbox)
        {           
            // picbox is replaced by the antiColor result before splitting, so the tiles and the
            // rectangles all come from that image; the splitImage overload used on each tile looks
            // for dark seeds.
            picbox = ImageUtil.antiColor(picbox);
            // A separate instance is used, so the block searches on the tiles store their Board in
            // ip and leave this instance's board field unchanged.
            ImageProcess ip = new ImageProcess();
            List<Rectangle> rectListAll = new List<Rectangle>();

            List<Bitmap> out_bmp_list = SplitImageFileToMulti.
                 simplelySplitImage2Sixteen(picbox);

            // Tile size by integer division; e.g. a 1003 x 802 image gives width 250 and height
            // 200, and these same values are used as offsets for every tile.
            int width = picbox.Width / 4;
            int height = picbox.Height / 4;

            for (int k = 0; k < out_bmp_list.Count; k++)
            {
                // The rectangles come back relative to the tile, so they must be shifted before
                // they are merged.
                List<Rectangle> rectList = ip.splitImage(out_bmp_list[k]);
                // rectifyRect turns tile coordinates into whole-image coordinates using the tile
                // index k.
                rectList = rectifyRect(rectList, width, height, k);
                rectListAll.AddRange(rectList);
            }
         
            return rectListAll;
        }

        // update rectList accroding to height width and pos
        // pos is among of 0 ~ 15
        static List<Rectangle> rectifyRect(List<Rectangle> rectList, int width, int height, int pos)
        {
            List<Rectangle> rectListNew = new List<Rectangle>();
            // Index k is split so that topPos (k / 4) scales width and is added to X, and leftPos
            // (k % 4) scales height and is added to Y; e.g. pos 6 with width 100 and height 80
            // adds 100 to X and 160 to Y.
            int leftPos = pos % 4;
            int topPos = pos / 4;
            for (int k = 0; k < rectList.Count; k++)
            {
                Rectangle rect = rectList[k];
                // Only the position moves; size is kept, and a new list is returned so the input
                // list is left as it was.
                Rectangle rectNew = new Rectangle(rect.X + topPos * width, rect.Y + leftPos * height, rect.Width, rect.Height);
                rectListNew.Add(rectNew);
            }
            return rectListNew;
        }

        /// <summary>
        /// Returns true at the first blocked cell, scanning x then y over the stored Board. board
        /// must first be set by one of the block-search methods, since with a null field the access
        /// throws NullReferenceException.
        /// </summary>
        public bool checkBoardIsBlockedState()
        {
            for (int i = 0; i < board.boardSizeX; i++)
                for (int k = 0; k < board.boardSizeY; k++)
                {
                    if (board.m_Board[i, k].IsBlocked)
                        return true;
                }
            
            return false;
        }

        //clear the voice ,set the maxVoice size as maxVoiceSize
        public static Bitmap ClearVoice(Bitmap bmp, int maxVoiceSize)
        {
            // Keeps only blocks of at least maxVoiceSize points. Every block found is painted
            // black on the scan image, but only blocks at or above the limit are copied black onto
            // a fresh white image, which is returned; e.g. with maxVoiceSize 20, a 19-point speck
            // is dropped and a 20-point stroke is kept.
            Bitmap mapForGetBlock = bmp;

            // The Board is built from a clone taken before antiColor, so blocks are grown on the
            // unconverted pixels while seeds are taken from the antiColor result.
            Bitmap newBmp = (Bitmap)mapForGetBlock.Clone();
            Bitmap mapForDisplay = new Bitmap(mapForGetBlock.Width, mapForGetBlock.Height);
            Board board = new Board(newBmp);
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            Graphics g = Graphics.FromImage(mapForDisplay);
            // The result starts all white, so anything not copied below stays white.
            g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, bmp.Width, bmp.Height));

            POS oldfirstPoint = null;
            mapForGetBlock = ImageUtil.antiColor(mapForGetBlock);
            POS firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);
            while (firstPoint != null)
            {
                // Pumps the Windows message loop once per block so a hosting form stays responsive
                // during a long scan.
                Application.DoEvents();
                List<POS> block = blockAnalysis.getBlock_rigid(board, firstPoint, 100000000);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    // Painting the block black drops it below colorValve, so getFirstPoint moves
                    // past it; pixels left bright would be found again as seeds.
                    mapForGetBlock.SetPixel(pos.iposX, pos.iposY, Color.Black);
                }
                // The comparison uses >=, so a block of exactly maxVoiceSize points is kept.
                if (block.Count >= maxVoiceSize)
                {
                    for (int k = 0; k < block.Count; k++)
                    {
                        POS pos = block[k];
                        mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.Black);

                    }
                }
                oldfirstPoint = firstPoint;
                // The scan resumes in the old seed's column, not the next one, because that column
                // may still hold bright pixels below the old seed.
                firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);
            }


            return mapForDisplay;
        }

        /// <summary>
        /// Same filtering as the static overload, but the image is read from picbox.Image, the
        /// Board is built from it without antiColor, and the scan image is shown in picbox after
        /// each block.
        /// </summary>
        public Bitmap ClearVoice(PictureBox picbox, int maxVoiceSize)
        {
            Bitmap mapForGetBlock = new Bitmap(picbox.Image);
            Bitmap mapForDisplay = new Bitmap(mapForGetBlock.Width, mapForGetBlock.Height);
            Board board = new Board(mapForGetBlock);
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            // Whiting the result one SetPixel call at a time costs width x height calls before the
            // scan starts.
            for (int x = 0; x < mapForGetBlock.Width; x++)
                for (int y = 0; y < mapForGetBlock.Height; y++)
                {
                    mapForDisplay.SetPixel(x, y, Color.White);
                }

            POS oldfirstPoint = null;
            POS firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);
            while (firstPoint != null)
            {
                Application.DoEvents();
                List<POS> block = blockAnalysis.getBlock_rigid(board, firstPoint, 100000000);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    // Found blocks are set to black so the next getFirstPoint call moves on.
                    mapForGetBlock.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }
                // picbox shows the working bitmap so the blackened blocks appear as progress; when
                // the method returns, picbox holds the fully blackened scan image, not the
                // filtered result.
                picbox.Image = mapForGetBlock;
                picbox.Refresh();
                if (block.Count >= maxVoiceSize)
                {
                    for (int k = 0; k < block.Count; k++)
                    {
                        POS pos = block[k];
                        mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.Black);

                    }
                }
                oldfirstPoint = firstPoint;
                firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);

            }


            return mapForDisplay;
        }

        // keep the blocks of at least 10 points, drawn black on a white image
        public Bitmap ClearGridLine(PictureBox picbox)
        {
            // The Board is built from the antiColor result of the copy, while seeds are taken from
            // the copy itself, which is then blackened block by block.
            Bitmap mapForGetBlock = new Bitmap(picbox.Image);
            Bitmap mapForDisplay = new Bitmap(mapForGetBlock.Width, mapForGetBlock.Height);
            Board board = new Board(ImageUtil.antiColor(mapForGetBlock));
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            for (int x = 0; x < mapForGetBlock.Width; x++)
                for (int y = 0; y < mapForGetBlock.Height; y++)
                {
                    mapForDisplay.SetPixel(x, y, Color.White);
                }

            POS oldfirstPoint = null;
            POS firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);
            while (firstPoint != null)
            {
                Application.DoEvents();
                // Blocks are grown with getBlock, passing 0 as its last argument.
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    mapForGetBlock.SetPixel(pos.iposX, pos.iposY, Color.Black);
                }
                // As in ClearVoice, picbox is left showing the scan image, and the returned bitmap
                // is the one with the kept blocks.
                picbox.Image = mapForGetBlock;
                picbox.Refresh();
                if (block.Count >= 10 && block.Count <= 1000000000)
                {
                    for (int k = 0; k < block.Count; k++)
                    {
                        POS pos = block[k];
                        mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.Black);
                    }
                }
                oldfirstPoint = firstPoint;
                firstPoint = getFirstPoint(mapForGetBlock, oldfirstPoint);
            }

            return mapForDisplay;
        }

        // clear the grid line and get graph data into vectorListList ,graph data saves into board
        public  Bitmap getNoGridLine_old(Image cannyEdgeImg, out List<Rectangle> rectList, int charSize = 0)
        {
            // Collects blocks that look like characters. A block qualifies if its box is at most
            // 300 x 300 and, when charSize is positive, it is not a thin long line. Qualifying
            // rectangles go to rectList, and their pixels are drawn white on mapForDisplay.
            rectList = new List<Rectangle>();
            Bitmap map = new Bitmap(cannyEdgeImg);

            // fbmp wraps map; seeds are read and blocks are cleared through it, between the Lock
            // before the loop and the Unlock after it.
            FastBitmap fbmp = new FastBitmap(map);


            Bitmap mapForDisplay = new Bitmap(map.Width, map.Height);
            FastBitmap fbmpDisplay = new FastBitmap(mapForDisplay);


            // The Board is built from the antiColor result of map, while seeds come from map
            // through fbmp.
            Board board = new Board(DllImageUtil.ImageUtil.antiColor(map));

            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            fbmp.Lock();
            fbmpDisplay.Lock();
            POS emptyPos = null;
            POS firstPoint = getFirstPoint(fbmp, emptyPos);
            Console.WriteLine("scaning not grid part of the image ,main object is char....");
            while (firstPoint != null)
            {
                // Writes one dot per block to the console as progress.
                Console.Write(".");
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    fbmp.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }
                Rectangle rect = getBlockRect(block);
                // getBlockRect returns right minus left, so adding 1 gives the pixel extent; e.g.
                // x from 10 to 14 gives Width 4, so width is 5.
                int width = rect.Width + 1;
                int height = rect.Height + 1;

                if (width <= 300 && height <= 300)
                {
                    // With charSize 40, a block counts as a horizontal long line if width > 80 and
                    // height < 8 (40 / 5 in integer division), or as a vertical one in the same
                    // way; a charSize of 0 or less turns this test off.
                    bool isLongLine = charSize > 0
                        && ((width > 2 * charSize && height < charSize / 5)
                            || (height > 2 * charSize && width < charSize / 5));

                    if (!isLongLine)
                    {
                        rectList.Add(rect);
                        for (int k = 0; k < block.Count; k++)
                        {
                            POS pos = block[k];

                            // Only blocks that pass both tests are drawn; all others leave
                            // mapForDisplay untouched where they lie.
                            fbmpDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);

                        }
                    }
                }
                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fbmp, emptyPos);
            }
            Console.WriteLine("scaning not grid part of the image ok.");
            fbmp.Unlock();
            fbmpDisplay.Unlock();

            return mapForDisplay;
        }

        //clear the grid line and get graph data into vectorListList ,graph data saves into board
        public Bitmap getGridLine(Image cannyEdgeImg, out List<Rectangle> rectList)
        {
            // Does the opposite selection to getNoGridLine_old: it keeps blocks that are elongated
            // or large, treating them as grid. Their pixels are drawn white on a black canvas and
            // their rectangles go to rectList.
            rectList = new List<Rectangle>();
            Bitmap map = new Bitmap(cannyEdgeImg);
            

            // randomRemoveSomePoint runs before the scan bitmap and the Board are made, so both
            // see the same thinned image.
            map = ImageUtil.randomRemoveSomePoint(map);

            FastBitmap fbmp = new FastBitmap(map);
            Bitmap mapForDisplay = new Bitmap(map.Width, map.Height);
            // The display starts black, so in the result only the blocks picked as grid show, in
            // white.
            mapForDisplay = DllImageUtil.ImageUtil.initColor(mapForDisplay, Color.Black);

            FastBitmap fbmpDisplay = new FastBitmap(mapForDisplay);

            Board board = new Board(DllImageUtil.ImageUtil.antiColor(map));

            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            fbmp.Lock();
            fbmpDisplay.Lock();
            POS emptyPos = null;
            POS firstPoint = getFirstPoint(fbmp, emptyPos);
            Console.WriteLine("scaning grid part of the image....");
            while (firstPoint != null)
            {
                Console.Write(".");
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    fbmp.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }
                Rectangle rect = getBlockRect(block);
                int width = rect.Width + 1;
                int height = rect.Height + 1;

                // Integer ratios decide the shape. A 130 x 20 box gives 130 / 20 = 6 > 5 and
                // counts as grid. A 100 x 20 box gives 5 and, being within 200 both ways, is
                // skipped. Any box wider or taller than 200 is grid. For a non-empty block, width
                // and height are at least 2, so neither division divides by zero.
                if (!(width / height <= 5 && height / width <= 5 && width <= 200) || height > 200)
                {
                    rectList.Add(rect);
                    for (int k = 0; k < block.Count; k++)
                    {
                        POS pos = block[k];
                        fbmpDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);

                    }
                }

                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fbmp, emptyPos);
            }
            Console.WriteLine("scaning grid part of the image ok");
            fbmp.Unlock();
            fbmpDisplay.Unlock();

            // Returns the bitmap behind fbmpDisplay, read after Unlock.
            return fbmpDisplay._bitmap;
        }

        /// <summary>
        /// Runs Canny edge detection with TH, TL, MaskSize and Sigma, passes the edge image through
        /// RemoveCenterPoint.removeCenterPoint, then vectorises each edge block with
        /// convertCannyImgToVector using pointCount and degree. Returns one point list per block.
        /// </summary>
        public List<List<POS>> convertImgToVector(Bitmap img, float TH, float TL, float Sigma, int MaskSize, string debugDir, int pointCount, int degree, float enlargeRate)
        {
            List<List<POS>> vectorListList = new List<List<POS>>();

            string detailrectListGuid = DllDetailRect.DetailRectUtil.genNewDetailRectList();

            // Images under 20 pixels in either dimension give an empty list, and img is disposed
            // here, so the caller must not use it afterwards; larger images are not disposed by
            // this method.
            if (img.Width < 20 || img.Height < 20)
            {
                img.Dispose();
                return vectorListList;
            }

            CannyEdgeDetectionCSharp.Canny cannyEdge = new CannyEdgeDetectionCSharp
                .CannyFast(img, TH, TL, MaskSize, Sigma);

            Image imgCanny = cannyEdge.DisplayImage(cannyEdge.EdgeMap);

            // A separate instance does the vectorising, so its board field, not this one's,
            // receives the Board.
            ImageProcess imageProcess = new ImageProcess();

            Bitmap imgCannyBmp = new Bitmap(imgCanny);
            imgCannyBmp = DllRemoveCenterPoint.RemoveCenterPoint.removeCenterPoint(imgCannyBmp);
            imageProcess.convertCannyImgToVector(imgCannyBmp,out vectorListList,false, false, false,pointCount,degree);

            return vectorListList;
        }

        /// <summary>
        /// Vectorises every block of an edge image. Seeds are bright pixels of picbox, blocks come
        /// from getBlock4Vector with last argument 3, and ConvertToVector turns each block into a
        /// point list using pointCount and degree. picbox is modified in place and ends with every
        /// found block black.
        /// </summary>
        public void convertCannyImgToVector(Bitmap picbox, out List<List<POS>> vectorListList, bool findLongLine, bool writePhaseLog, bool writeDetailLog, int pointCount, int degree)
        {
            
            vectorListList = new List<List<POS>>();
            List<List<Rectangle>> rectListList = new List<List<Rectangle>>();
            Bitmap map = picbox;
            Bitmap mapForDisplay = new Bitmap(map.Width, map.Height);
            Graphics g = Graphics.FromImage(mapForDisplay);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, mapForDisplay.Width, mapForDisplay.Height);

            // The Board is built from the antiColor result of the input and kept in the field,
            // where it ends with every found block's cells set empty.
            board = new Board(ImageUtil.antiColor(map));
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            POS firstPoint = getFirstPoint(map, emptyPos);
            while (firstPoint != null)
            {
                // board is passed by ref, so getBlock4Vector may replace the Board; the field then
                // holds whatever it leaves there.
                List<POS> block = blockAnalysis.getBlock4Vector(ref board, firstPoint, 100000000, 3);

                List<POS> convertedBlock = DllConvertToVector.ConvertToVector.convertToVector(block, pointCount, degree);
                vectorListList.Add(convertedBlock);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    map.SetPixel(pos.iposX, pos.iposY, Color.Black);
                    // The cell is marked empty on the Board as well as painted black on the
                    // bitmap, so both show the block as used.
                    board.m_Board[pos.iposX, pos.iposY].type = Chess.ChessType.empty;

                }

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);
                }

                emptyPos = firstPoint;
                firstPoint = getFirstPoint(map, emptyPos);
            }
        }

        /// <summary>
        /// Finds every block using per-pixel GetPixel and SetPixel on a copy, records rectangles
        /// and DetailRects, and returns a black image with red boxes. Small boxes (under 100 both
        /// ways) are drawn when findLongLine is false, and large ones (over 200 either way) when it
        /// is true.
        /// </summary>
        public Bitmap splitImage_slow(string fileName, Image picbox, out List<Rectangle> rectList, bool findLongLine, string detailRectListId, bool writePhaseLog, bool writeDetailLog)
        {
            //determine the rectangle inside the image
            List<DllDetailRect.DetailRect> detailRectList;
            // A non-null id selects a list in the shared DetailRectUtil table, and this method
            // appends to that list; with null, the DetailRects go into a local list that is
            // dropped on return.
            if (detailRectListId != null)
                detailRectList = (List<DllDetailRect.DetailRect>)DllDetailRect.DetailRectUtil.detailRectListTalble[detailRectListId];
            else
                detailRectList = new List<DllDetailRect.DetailRect>();
            rectList = new List<Rectangle>();

            List<List<POS>> blockList = new List<List<POS>>();
            Bitmap map = new Bitmap(picbox);
            Bitmap mapForDisplay = new Bitmap(map.Width, map.Height);

            Graphics g = Graphics.FromImage(mapForDisplay);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, mapForDisplay.Width, mapForDisplay.Height);

            // The Board is built straight from the copy without antiColor and is stored in the
            // field.
            board = new Board(map);
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            POS firstPoint = getFirstPoint(map, emptyPos);
            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    // Found blocks are set to black, so getFirstPoint does not find them again.
                    map.SetPixel(pos.iposX, pos.iposY, Color.Black);
                }

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    // Block pixels are drawn black on a black canvas, so only the red boxes are
                    // visible in the returned image.
                    mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }



                emptyPos = firstPoint;
                firstPoint = getFirstPoint(map, emptyPos);

                Rectangle rect = getBlockRect(block);
                // Prints a marker line when a block's box equals one fixed rectangle; the check
                // has no other effect.
                if (rect.Width == 27 && rect.Height == 12 && rect.X == 4 && rect.Y == 2810)
                    Console.WriteLine("-------------------found the point " + rect.ToString());

                DllDetailRect.DetailRect detailRect = new DllDetailRect.DetailRect();
                detailRect.pointList1 = block;
                detailRect.rect = rect;
                detailRectList.Add(detailRect);
                blockList.Add(block);
                rectList.Add(rect);

                if (!findLongLine)
                {
                    if (rect.Width < 100 && rect.Height < 100)
                    {
                        // Each box gets its own Graphics and Pen, disposed right after drawing.
                        Graphics gg = Graphics.FromImage(mapForDisplay);
                        Pen redPen = new Pen(Color.Red);
                        gg.DrawRectangle(redPen, rect);
                        redPen.Dispose();
                        gg.Dispose();
                    }
                }
                else
                {
                    if (rect.Width > 200 || rect.Height > 200)
                    {
                        Graphics gg = Graphics.FromImage(mapForDisplay);
                        Pen redPen = new Pen(Color.Red);
                        gg.DrawRectangle(redPen, rect);
                        redPen.Dispose();
                        gg.Dispose();
                    }
                }
            }





            return mapForDisplay;
        }

        void splitImageByThread()
        {
        }

        void splitImageThread()
        {
        }

        /// <summary>
        /// Draws the lines in blue on a 5000 x 5000 canvas, with coordinates multiplied by
        /// enlargeRate, and saves the canvas to a fixed file. The loop starts at index 1, so the
        /// line at index 0 is not drawn, and scaled points beyond 5000 fall off the canvas.
        /// </summary>
        public static void drawChineseStructList(List<Line> chineseStructList, int enlargeRate)
        {
            Bitmap map = new Bitmap(5000, 5000);
            Graphics g = Graphics.FromImage(map);

            Pen bluePen = new Pen(new SolidBrush(Color.Blue), 1);

            for (int i = 1; i < chineseStructList.Count; i++)
            {
                Line line = chineseStructList[i];
                g.DrawLine(bluePen, line.p1.X * enlargeRate, line.p1.Y * enlargeRate, line.p2.X * enlargeRate, line.p2.Y * enlargeRate);

            }


            map.Save("d:\\vectorGraph.bmp");


        }

        /// <summary>
        /// Draws each polyline in red with random jitter, marks segment ends with green 1 x 1
        /// boxes, and saves the canvas to the same fixed file that drawChineseStructList writes.
        /// </summary>
        public void drawVectorList(List<List<POS>> vectorListList, int enlargeRate, float changeRate)
        {
            Bitmap map = new Bitmap(5000, 5000);
            Graphics g = Graphics.FromImage(map);

            Pen redPen = new Pen(new SolidBrush(Color.Red), 3);
            Pen rectPen = new Pen(new SolidBrush(Color.Green));

            Random rdm = new Random();
            int xmove = rdm.NextDouble() > 0.5 ? 1 : -1;
            int ymove = rdm.NextDouble() > 0.5 ? 1 : -1;

            for (int i = 0; i < vectorListList.Count; i++)
            {
                List<POS> posList = vectorListList[i];

                // Empty polylines are skipped; a one-point polyline draws nothing, because the
                // inner loop starts at index 1.
                if (posList.Count > 0)
                {
                    POS prePos = posList[0];
                    double xx = 0;
                    double yy = 0;

                    int xSign = rdm.NextDouble() > 0.5 ? 1 : -1;
                    int ySign = rdm.NextDouble() > 0.5 ? 1 : -1;

                    // xShift and yShift are drawn once per polyline, so each whole polyline
                    // shifts by the same amount, up to changeRate pixels.
                    int xShift = (int)(rdm.NextDouble() * xSign * changeRate);//always the same inside one article
                    int yShift = (int)(rdm.NextDouble() * ySign * changeRate);

                    for (int j = 1; j < posList.Count; j++)
                    {
                        POS pos = posList[j];

                        // xx and yy drift by up to half of changeRate per segment and are added
                        // before scaling, so the drift grows with enlargeRate; e.g. changeRate 2
                        // and enlargeRate 3 move a point up to 3 more pixels each step.
                        xx = xx + (rdm.NextDouble() - 0.5) * changeRate;
                        yy = yy + (rdm.NextDouble() - 0.5) * changeRate;

                        // Both ends of a segment use the same xx and yy, but the next segment
                        // draws new ones, so adjacent segments usually do not meet exactly.
                        Point p1 = new Point((int)((prePos.iposX + xx) * enlargeRate) + xShift, (int)((prePos.iposY + yy) * enlargeRate) + yShift);
                        Point p2 = new Point((int)((pos.iposX + xx) * enlargeRate) + xShift, (int)((pos.iposY + yy) * enlargeRate) + yShift);


                        double dis = calDistance(p1, p2);
                        // The distance is measured in scaled pixels and divided back by
                        // enlargeRate. Segments of 2 source pixels or less are skipped; e.g. with
                        // enlargeRate 3, a 6-pixel segment gives 2.0 and is skipped, while a
                        // 7-pixel one is drawn.
                        dis = dis / enlargeRate;

                        if (dis > 2.0d)
                        {
                            g.DrawLine(redPen, p1, p2);
                            Rectangle r1 = new Rectangle(p1.X, p1.Y, 1, 1);
                            Rectangle r2 = new Rectangle(p2.X, p2.Y, 1, 1);
                            g.DrawRectangle(rectPen, r1);
                            g.DrawRectangle(rectPen, r2);
                        }


                        // prePos moves on even when a segment is skipped, so short steps are
                        // dropped rather than merged into the next one.
                        prePos = pos;
                    }
                }
            }
            map.Save("d:\\vectorGraph.bmp");

        }
        double calDistance(Point p1, Point p2)
        {
            // Euclidean distance, with the squares taken in int arithmetic before the square root.
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));

        }

        /// <summary>
        /// Runs the same block scan as splitImage but returns only rectList, appending DetailRects
        /// as splitImage_slow does. When whiteBackGround is false the input first goes through
        /// antiColor, and the cast there throws InvalidCastException if picbox is not a Bitmap.
        /// </summary>
        public void splitImageWithoutReturnImg(Image picbox, out List<Rectangle> rectList, bool findLongLine, string detailRectListId, bool writePhaseLog, bool writeDetailLog, bool whiteBackGround = false)
        {

            if (!whiteBackGround)
            {
                picbox = ImageUtil.antiColor((Bitmap)picbox);
            }
            //determine the rectangle inside the image
            List<DllDetailRect.DetailRect> detailRectList;
            if (detailRectListId != null)
                detailRectList = (List<DllDetailRect.DetailRect>)DllDetailRect.DetailRectUtil.detailRectListTalble[detailRectListId];
            else
                detailRectList = new List<DllDetailRect.DetailRect>();
            rectList = new List<Rectangle>();

            List<List<POS>> blockList = new List<List<POS>>();
            Bitmap map = new Bitmap(picbox);
            FastBitmap fMap = new FastBitmap(map);

            // The Board is built from the working copy directly, after any antiColor applied to
            // the input above.
            board = new Board(fMap._bitmap);
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            fMap.Lock();
            // Seeds are bright pixels, since findWhitePoint is true.
            POS firstPoint = getFirstPoint(fMap, emptyPos,true);
            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    // Blocks are cleared to black so the seed search, which looks for white, moves on.
                    fMap.SetPixel(pos.iposX, pos.iposY, Color.Black);
                }

                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fMap, emptyPos, true);

                        Rectangle rect = getBlockRect(block);
                        if (rect.Width == 27 && rect.Height == 12 && rect.X == 4 && rect.Y == 2810)
                            Console.WriteLine("-------------------found the point " + rect.ToString());

                        DllDetailRect.DetailRect detailRect = new DllDetailRect.DetailRect();
                        detailRect.pointList1 = block;
                        detailRect.rect = rect;
                        detailRectList.Add(detailRect);
                        blockList.Add(block);
                        rectList.Add(rect);
            }
            fMap.Unlock();
        }

        /// <summary>
        /// Counts the points of the one block that contains firstPoint, with no scan loop. The
        /// Board is built from the antiColor result of picbox and replaces the one in the field.
        /// </summary>
        public int getBlockPointCount(Bitmap picbox, Point firstPoint)
        {
            board = new Board(DllImageUtil.ImageUtil.antiColor(picbox));
            POS pos = new POS(firstPoint.X, firstPoint.Y, picbox.Width,
                picbox.Height, -10000000, 10000000);
            
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            List<POS> block = blockAnalysis.getBlock(board, pos, 100000000, 0);

            return block.Count;
        }

        // use to check if there is large block in an image
        Bitmap genBmp(List<POS> list, int width, int height)
        {
            // Builds a black width x height image with each listed point set white; blocks from
            // every other source are left out.
            Bitmap map = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(map);
            g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(0, 0, width, height));
            FastBitmap fMapForDisplay = new FastBitmap(map);
            fMapForDisplay.Lock();
            for (int k = 0; k < list.Count; k++)
            {
                POS pos = list[k];

                fMapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);

            }
            fMapForDisplay.Unlock();
            return map;
        }
        // use to check if there is large block in an image
        public Bitmap splitImgAndGetLargeBlock_fast_keepLeftAndRight(Image picbox)
        {
            // Blacks out the middle half of the columns directly on picbox, which is changed for
            // the caller, then looks for large blocks in the two outer quarters; e.g. width 800
            // blacks out x from 200 to 599.
            Graphics g = Graphics.FromImage(picbox);
            int x = picbox.Width / 4;
            int y = 0;
            int w = picbox.Width / 2;
            int h = picbox.Height;
            Rectangle r = new Rectangle(x, y, w, h);
            SolidBrush blackBrushAll = new SolidBrush(Color.Black);
            g.FillRectangle(blackBrushAll, r);
            Bitmap bmp = this.splitImgAndGetLargeBlock(picbox);
            return bmp;
        }
        // use to check if there is large block in an image
        public Bitmap splitImgAndGetLargeBlock_fast_keepUpAndDown(Image picbox)
        {
            // Blacks out the middle half of the rows directly on picbox, then looks for large
            // blocks in the top and bottom quarters; e.g. height 600 blacks out y from 150 to 449.
            Graphics g = Graphics.FromImage(picbox);
            int x = 0;
            int y = picbox.Height / 4;
            int w = picbox.Width;
            int h = picbox.Height / 2;
            Rectangle r = new Rectangle(x, y, w, h);
            SolidBrush blackBrushAll = new SolidBrush(Color.Black);
            g.FillRectangle(blackBrushAll, r);
            Bitmap bmp = this.splitImgAndGetLargeBlock(picbox);
            return bmp;
        }

        // use to check if there is large block in an image
        public Bitmap splitImgAndGetLargeBlock(Image picbox)
        {
            // Grows every block with getBlock4Vector (last argument 1) and collects all points of
            // blocks whose box is wider or taller than 200 into one image, which is saved and
            // returned. Smaller blocks leave no trace in the result.
            List<List<POS>> blockList = new List<List<POS>>();


            Bitmap map = new Bitmap(picbox);
            FastBitmap fMap = new FastBitmap(map);


            Bitmap mapForDisplay = new Bitmap(fMap.Width, fMap.Height);
            FastBitmap fMapForDisplay = new FastBitmap(mapForDisplay);
            Graphics g = Graphics.FromImage(fMapForDisplay._bitmap);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, fMapForDisplay.Width, fMapForDisplay.Height);

            // The Board is built from the antiColor result of the copy and is stored in the field.
            board = new Board(ImageUtil.antiColor(fMap._bitmap));
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            fMap.Lock();
            fMapForDisplay.Lock();
            POS firstPoint = getFirstPoint(fMap, emptyPos, true);
            List<POS> allLargePosList = new List<POS>();

            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock4Vector(ref board, firstPoint, 1000000000, 1);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    fMap.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    fMapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);
                }


                Rectangle rect = getBlockRect(block);
                // The test is strict, so a 200 x 200 box is not large, while a 201 x 5 box is.
                if (rect.Width > 200 || rect.Height > 200)
                {
                    allLargePosList.AddRange(block);
                }
                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fMap, emptyPos, true);

                blockList.Add(block);
            }
            fMap.Unlock();
            fMapForDisplay.Unlock();

            // The result has the input's size, so point coordinates map one to one.
            Bitmap returnImageLargeList = genBmp(allLargePosList, picbox.Width, picbox.Height);
            // The result is also written to a fixed path; its folder is made first.
            string largeBlockFile = "d:\\temp\\largeBlockBeforeFixConn.jpg";
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(largeBlockFile)));
            returnImageLargeList.Save(largeBlockFile);
            return returnImageLargeList;
        }

        /// <summary>
        /// FastBitmap form of splitImage_slow. The Board comes from the antiColor result, blocks
        /// come from getBlock4Vector with last argument 2, block pixels are drawn white on black,
        /// and red boxes follow the same findLongLine rule.
        /// </summary>
        public Bitmap splitImage(string fileName, Image picbox, out List<Rectangle> rectList, bool findLongLine, string detailRectListId, bool writePhaseLog, bool writeDetailLog)
        {


            //determine the rectangle inside the image
            List<DllDetailRect.DetailRect> detailRectList;
            if (detailRectListId != null)
                detailRectList = (List<DllDetailRect.DetailRect>)DllDetailRect.DetailRectUtil.detailRectListTalble[detailRectListId];
            else
                detailRectList = new List<DllDetailRect.DetailRect>();
            rectList = new List<Rectangle>();

            List<List<POS>> blockList = new List<List<POS>>();
            Bitmap map = new Bitmap(picbox);
            FastBitmap fMap = new FastBitmap(map);


            Bitmap mapForDisplay = new Bitmap(fMap.Width, fMap.Height);
            FastBitmap fMapForDisplay = new FastBitmap(mapForDisplay);
            Graphics g = Graphics.FromImage(fMapForDisplay._bitmap);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, fMapForDisplay.Width, fMapForDisplay.Height);

            board = new Board(ImageUtil.antiColor(fMap._bitmap));
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            fMap.Lock();
            fMapForDisplay.Lock();
            POS firstPoint = getFirstPoint(fMap, emptyPos, true);

            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock4Vector(ref board, firstPoint, 1000000000, 2);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    fMap.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    fMapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);
                }

                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fMap, emptyPos, true);




                Rectangle rect = getBlockRect(block);
                if (rect.Width == 27 && rect.Height == 12 && rect.X == 4 && rect.Y == 2810)
                    Console.WriteLine("-------------------found the point " + rect.ToString());

                DllDetailRect.DetailRect detailRect = new DllDetailRect.DetailRect();
                detailRect.pointList1 = block;
                detailRect.rect = rect;
                detailRectList.Add(detailRect);
                blockList.Add(block);
                rectList.Add(rect);

                if (!findLongLine)
                {
                    if (rect.Width < 100 && rect.Height < 100)
                    {
                        // GDI+ cannot draw on a bitmap whose bits are locked, so the display
                        // FastBitmap is unlocked around each box and locked again before the next
                        // SetPixel calls.
                        fMapForDisplay.Unlock();
                        Graphics gg = Graphics.FromImage(mapForDisplay);
                        Pen redPen = new Pen(Color.Red);
                        gg.DrawRectangle(redPen, rect);
                        redPen.Dispose();
                        gg.Dispose();
                        fMapForDisplay.Lock();
                    }
                }
                else
                {
                    if (rect.Width > 200 || rect.Height > 200)
                    {
                        fMapForDisplay.Unlock();
                        Graphics gg = Graphics.FromImage(mapForDisplay);
                        Pen redPen = new Pen(Color.Red);
                        gg.DrawRectangle(redPen, rect);
                        redPen.Dispose();
                        gg.Dispose();
                        fMapForDisplay.Lock();
                    }
                }
            }
            fMap.Unlock();
            fMapForDisplay.Unlock();


            return fMapForDisplay._bitmap;
        }


        /// <summary>
        /// Returns each block's box together with its points, in the order the blocks are found.
        /// Blocks are grown with getBlock (last argument 0) on a Board built from the antiColor
        /// result, which is stored in the field.
        /// </summary>
        public List<RectPosList> splitImageToRectPosList(Image picbox)
        {
            List<RectPosList> rectPosList = new List<RectPosList>();

            Bitmap map = new Bitmap(picbox);
            FastBitmap fMap = new FastBitmap(map);

            Bitmap mapForDisplay = new Bitmap(fMap.Width, fMap.Height);
            FastBitmap fMapForDisplay = new FastBitmap(mapForDisplay);
            Graphics g = Graphics.FromImage(fMapForDisplay._bitmap);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0,
                fMapForDisplay.Width, fMapForDisplay.Height);

            board = new Board(ImageUtil.antiColor(fMap._bitmap));
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            fMap.Lock();
            fMapForDisplay.Lock();
            POS firstPoint = getFirstPoint(fMap, emptyPos, true);
            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 100000000, 0);

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    fMap.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    fMapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);

                }


                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fMap, emptyPos, true);

                Rectangle rect = getBlockRect(block);

                rectPosList.Add(new RectPosList { rect = rect, posList = block });
            }
            fMap.Unlock();
            fMapForDisplay.Unlock();

            return rectPosList;
        }


        /// <summary>
        /// split the image to a rectangle list
        /// </summary>
        /// <param name="picbox"></param>
        /// <returns></returns>
        public List<Rectangle> splitImage(Image picbox)
        {
            // Dark-on-light variant, used by splitImageByFirstSplitToSixeen on each tile. The
            // Board is built from the raw copy, seeds are pixels with R+G+B of 65 or less, and
            // found blocks are painted white so the scan passes them.
            List<Rectangle> returnRectList = new List<Rectangle>();
            List<List<POS>> blockList = new List<List<POS>>();

            Bitmap map = new Bitmap(picbox);
            FastBitmap fMap = new FastBitmap(map);

            Bitmap mapForDisplay = new Bitmap(fMap.Width, fMap.Height);
            FastBitmap fMapForDisplay = new FastBitmap(mapForDisplay);
            Graphics g = Graphics.FromImage(fMapForDisplay._bitmap);
            g.FillRectangle(new SolidBrush(Color.White), 0, 0, fMapForDisplay.Width, fMapForDisplay.Height);

            board = new Board(fMap._bitmap);

            //determine blockList,every block is composed of a pixel list
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS emptyPos = null;
            fMap.Lock();
            fMapForDisplay.Lock();
            // e.g. (20,20,20) sums to 60 and is a seed, while (30,20,20) sums to 70 and is not.
            POS firstPoint = getFirstPoint(fMap, emptyPos, false);
            while (firstPoint != null)
            {
                List<POS> block = blockAnalysis.getBlock(board, firstPoint, 1000000000, 0);
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    fMap.SetPixel(pos.iposX, pos.iposY, Color.White);

                }

                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];
                    fMapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }


                emptyPos = firstPoint;
                firstPoint = getFirstPoint(fMap, emptyPos, false);

                Rectangle rect = getBlockRect(block);

                blockList.Add(block);
                returnRectList.Add(rect);
            }
            fMap.Unlock();
            fMapForDisplay.Unlock();

            return returnRectList;
        }


        // split image along the bend points of its blocks,
        // return the rectangle list and the feature points
        public Bitmap splitImage_GridLine(Image picbox, out List<Rectangle> rectList,
            string detailRectListId, string debugBackFileName, bool writePhaseLog, bool writeDetailLog, out List<POS> allFeatureList)
        {
            // Grows each block with getBlock_GridLine and lets BendLineManage.splitBlockByMaxPoint
            // cut it into sub-blocks. Each sub-block becomes a white region, a rectangle and a
            // DetailRect, while the blockNew and featureList points go to allFeatureList. picbox
            // must be a Bitmap for the cast passed to the splitter.
            allFeatureList = new List<POS>();
            //determine the rectangle inside the image
            List<DllDetailRect.DetailRect> detailRectList;
            if (detailRectListId != null)
                detailRectList = (List<DllDetailRect.DetailRect>)DllDetailRect.DetailRectUtil.detailRectListTalble[detailRectListId];
            else
                detailRectList = new List<DllDetailRect.DetailRect>();
            rectList = new List<Rectangle>();

            List<List<POS>> blockList = new List<List<POS>>();

            Bitmap map = new Bitmap(picbox);
           
            Bitmap mapForDisplay = new Bitmap(map.Width, map.Height);



            board = new Board(map);
            DllBlockAnalysis.BlockAnalysis blockAnalysis = new BlockAnalysis(board);


            Graphics g = Graphics.FromImage(mapForDisplay);
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, mapForDisplay.Width, mapForDisplay.Height);


            POS emptyPos = null;
            POS firstPoint = getFirstPoint(map, emptyPos);
            int phaseNumber = 0;
            while (firstPoint != null)
            {
                // Pumps the message loop once per block, as in ClearVoice.
                System.Windows.Forms.Application.DoEvents();
                // phaseNumber counts blocks from 1 and is passed to the splitter with each block.
                phaseNumber++;
                List<POS> block = blockAnalysis.getBlock_GridLine(board, firstPoint,
                    100000000);

                List<POS> blockNew;
                List<POS> featureList;
                List<List<POS>> blockLists = BendLineManage.splitBlockByMaxPoint((Bitmap)picbox, board, block,
                    out blockNew, out featureList, phaseNumber);
                // The whole original block is painted black on the scan copy, not just its
                // sub-blocks, so none of its pixels can seed later blocks.
                for (int k = 0; k < block.Count; k++)
                {
                    POS pos = block[k];

                    map.SetPixel(pos.iposX, pos.iposY, Color.Black);

                }

                for (int k = 0; k < blockLists.Count; k++)
                {
                    List<POS> posList = blockLists[k];
                    for (int m = 0; m < posList.Count; m++)
                    {

                        POS pos = posList[m];
                        mapForDisplay.SetPixel(pos.iposX, pos.iposY, Color.White);
                    }
                    Rectangle rect = getBlockRect(posList);

                    DllDetailRect.DetailRect detailRect = new DllDetailRect.DetailRect();
                    detailRect.pointList1 = posList;
                    detailRect.rect = rect;
                    detailRectList.Add(detailRect);
                    blockList.Add(posList);
                    rectList.Add(rect);

                }
                allFeatureList.AddRange(blockNew);
                allFeatureList.AddRange(featureList);
                // blockNew points are drawn black after the sub-blocks, so they override any white
                // already there.
                for (int pp = 0; pp < blockNew.Count; pp++)
                {
                    POS ap = blockNew[pp];
                    mapForDisplay.SetPixel(ap.iposX, ap.iposY, Color.Black);
                }

                emptyPos = firstPoint;
                firstPoint = getFirstPoint(map, emptyPos);
            }

            return mapForDisplay;
        }



        /// <summary>
        /// Threshold on R+G+B (0 to 765) for bright seeds; e.g. (100,100,100) sums to 300 and
        /// counts, while (99,100,100) sums to 299 and does not.
        /// </summary>
        private static int colorValve = 300;

        /// <summary>
        /// Width is right minus left and Height is bottom minus top, one less than the pixel
        /// extent, and a zero size becomes 1 so a single-column or single-row block still has area;
        /// e.g. x 10 to 14 with y fixed at 5 gives (10,5,4,1).
        /// </summary>
        public static Rectangle getBlockRect(List<POS> block)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;

            for (int k = 0; k < block.Count; k++)
            {

                POS pos = block[k];
                int x = pos.iposX;
                int y = pos.iposY;

                // An empty block leaves left=int.MaxValue and right=-1, giving a rectangle with
                // negative size; callers only pass blocks returned by the block search.
                if (x <= left) left = x;
                if (y <= top) top = y;
                if (x >= right) right = x;
                if (y >= bottom) bottom = y;

            }
            Rectangle rect = new Rectangle(left, top, right - left, bottom - top);
            if (rect.Width == 0)
                rect.Width = 1;
            if (rect.Height == 0)
                rect.Height = 1;

            return rect;

        }

        /// <summary>
        /// Tries the listed points in order and returns the first bright pixel within 2 pixels of
        /// any of them, or null when there is none.
        /// </summary>
        private POS getFirstPointAroundKnownPointList(Bitmap map, List<POS> block
            , int distance)
        {
            for (int k = 0; k < block.Count; k++)
            {
                POS pos = block[k];
                POS tmpPos = getPointFromDistance(map, pos, 2);

                if (tmpPos != null)
                    return tmpPos;
            }
            return null;

        }



        /// <summary>
        /// Scans the square of side 2 x distance + 1 around pos, column by column, skipping
        /// coordinates off the map, and includes the centre pixel; e.g. distance 2 checks up to 25
        /// pixels.
        /// </summary>
        private POS getPointFromDistance(Bitmap map, POS pos, int distance)
        {
            int x1 = pos.iposX;
            int y1 = pos.iposY;
            for (int x = x1 - distance; x <= x1 + distance; x++)
                for (int y = y1 - distance; y <= y1 + distance; y++)
                {
                    if (x < 0 || y < 0 || x >= map.Width || y >= map.Height) continue;
                    Color col = map.GetPixel(x, y);
                    if (col.R + col.G + col.B >= colorValve) return new POS(x, y, map.Width, map.Height, -10000000, 10000000);

                }
            return null;
        }


        /// <summary>
        /// find the first bright point ( >= colorValve ), scanning from the column of the old first point
        /// </summary>
        /// <param name="map"></param>
        /// <param name="oldFirstPoint"></param>
        /// <returns></returns>
        public static POS getFirstPoint(FastBitmap map, POS oldFirstPoint)
        {
            // Starting at the old seed's column is enough: earlier columns held no bright pixel at
            // the last scan, and callers only darken pixels afterwards. Pixels above the old seed
            // in that column are checked again but are already cleared.
            int oldx = 0;

            if (oldFirstPoint != null)
                oldx = oldFirstPoint.iposX;


            for (int x = oldx; x < map.Width; x++)
                for (int y = 0; y < map.Height; y++)
                {
                    Color col = map.GetPixel(x, y);
                    if (col.R + col.G + col.B >=  colorValve) 
                        return new POS(x, y, map.Width, map.Height, -10000000, 10000000);

                }
            return null;
        }

        /// <summary>
        /// find the first bright point ( >= colorValve ), scanning from the column of the old first point
        /// </summary>
        /// <param name="map"></param>
        /// <param name="oldFirstPoint"></param>
        /// <returns></returns>
        public static POS getFirstPoint(Bitmap map, POS oldFirstPoint)
        {
            // Same scan as the FastBitmap overload, read through Bitmap.GetPixel.
            int oldx = 0;

            if (oldFirstPoint != null)
                oldx = oldFirstPoint.iposX;


            for (int x = oldx; x < map.Width; x++)
                for (int y = 0; y < map.Height; y++)
                {
                    Color col = map.GetPixel(x, y);
                    if (col.R + col.G + col.B >= colorValve) return new POS(x, y, map.Width, map.Height, -10000000, 10000000);

                }
            return null;
        }
        // find the first white point, or the first 'black' point ( <= 65), skipping empty board cells
        public static POS getFirstPoint(FastBitmap map, POS oldFirstPoint, bool findWhitePoint,Board board)
        {
            // Cells whose Board type is empty are skipped before the pixel is read, so the board
            // must cover every x and y of map. Bright means R+G+B of at least colorValve, and dark
            // means 65 or less.
            int oldx = 0;
            if (oldFirstPoint != null)
                oldx = oldFirstPoint.iposX;
            for (int x = oldx; x < map.Width; x++)
                for (int y = 0; y < map.Height; y++)
                {
                    if (board.m_Board[x, y].type
                        == Chess.ChessType.empty)
                    {
                        continue;
                    }
                    Color col = map.GetPixel(x, y);

                    if (findWhitePoint)
                    {
                        if (col.R + col.G + col.B >= colorValve)
                            return new POS(x, y, map.Width, map.Height, -10000000, 10000000);
                    }
                    else
                    {
                        if (col.R + col.G + col.B <= 65)
                            return new POS(x, y, map.Width, map.Height, -10000000, 10000000);
                    }
                }
            return null;
        }


        // find the first white point, or the first 'black' point ( <= 65)
        public static POS getFirstPoint(FastBitmap map, POS oldFirstPoint, bool findWhitePoint)
        {
            // findWhitePoint true looks for R+G+B of at least colorValve, and false looks for 65
            // or less; sums from 66 to 299 match neither.
            int oldx = 0;
            if (oldFirstPoint != null)
                oldx = oldFirstPoint.iposX;
            for (int x = oldx; x < map.Width; x++)
                for (int y = 0; y < map.Height; y++)
                {
                    Color col = map.GetPixel(x, y);

                    if (findWhitePoint)
                    {
                        if (col.R + col.G + col.B >= colorValve)
                            return new POS(x, y, map.Width, map.Height, -10000000, 10000000);
                    }
                    else
                    {
                        if (col.R + col.G + col.B <= 65)
                            return new POS(x, y, map.Width, map.Height, -10000000, 10000000);
                    }
                }
            return null;
        }


        /// <summary>
        /// find the first bright point ( >= colorValve ) inside the rectangle
        /// </summary>
        /// <param name="map"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static POS getFirstPointInRect(Bitmap map, Rectangle rect)
        {

            // Only the interior is scanned, skipping the outer ring; e.g. rect (10,10,5,5) checks
            // x and y from 11 to 13. A width or height under 3 scans nothing and returns null, and
            // the rect must lie inside map, since GetPixel throws ArgumentOutOfRangeException
            // outside it.
            for (int x = rect.X + 1; x < rect.X + rect.Width - 1; x++)
                for (int y = rect.Y + 1; y < rect.Y + rect.Height - 1; y++)
                {
                    Color col = map.GetPixel(x, y);
                    if (col.R + col.G + col.B >= colorValve) return new POS(x, y, map.Width, map.Height, -10000000, 10000000);

                }
            return null;
        }


    }
}
