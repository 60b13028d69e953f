/*
 * Cuts a large image into horizontal strips and runs block analysis on each strip in its own
 * thread, gathering each block's bounding rectangle into rectListList in full-image coordinates.
 * splitImage calls cutImage to fill picboxList, starts one thread per strip index, and polls
 * finishCount every 100 ms until each worker has counted itself. Each worker takes a start point
 * from its strip, collects that block's points and marks them black in its strip copy. It then
 * searches again from the previous point and records a DetailRect and a rectangle for each block.
 * Shared lists are appended under locks, so rectangles from different strips arrive in the order
 * the threads finish.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using DllDetailRect;
using DllBasicStruct;
using DllFastBitmap;
using DllImageUtil;
using DllBlockAnalysis;
using DllGetPara;

namespace DllSplitImage
{
    //多线程分图片程序，大图片在计算的时候，会因为占用内存过大导致挂掉，所以我们将图片先分为几个小图片
    //然后再每一个小图片上分别用区块分析法进行图片分块
    //调用方法： SplitImageByThread si = new SplitImageByThread(findLongLine, writePhaseLog, writeDetailLog, picbox, detailRectListId);
    //        si.splitImage(threadCount);
    //其中picbox是待处理的大图片
    //threadCount是线程数
    // 最后rectListList是返回的块链表
    
    public class SplitImageByThread
    {
        private bool writePhaseLog=false;
        private bool writeDetailLog=false;
        /// <summary>
        /// This is the key into DetailRectUtil.detailRectListTalble. When it is null, each strip
        /// gets its own DetailRect list.
        /// </summary>
        private String detailRectListId;

        /// <summary>
        /// Each worker increments this inside the lock on rectListList, and splitImage waits until
        /// it equals the strip count.
        /// </summary>
        private int finishCount = 0;
        private List<List<DetailRect>> detailRectListList = new List<List<DetailRect>>();

        Image picbox;
        /// <summary>
        /// Holds the strip height, which is also used to shift strip-local y values back into
        /// full-image coordinates.
        /// </summary>
        private int step;


        private List<Image> picboxList = new List<Image>();     //将大图片分为小图片，存在列表里面
        public List<Rectangle> rectListList = new List<Rectangle>();
        private List<Image> littleImageList = new List<Image>();
        /// <summary>
        /// Chooses which blocks get a red outline on the worker's canvas: small ones when false,
        /// large ones when true.
        /// </summary>
        private bool findLongLine = false;


        /// <summary>
        /// The constructor only stores its arguments, and no work starts until splitImage is
        /// called.
        /// </summary>
        public SplitImageByThread(bool findLongLine, bool writePhaseLog, bool writeDetailLog, Image picbox, String detailRectListId) {
            this.findLongLine = findLongLine;
            this.writeDetailLog = writeDetailLog;
            this.writePhaseLog = writePhaseLog;
            this.detailRectListId = detailRectListId;
            this.picbox = picbox;
        }

        /// <summary>
        /// Blocks the caller until every strip's worker has finished. The number of threads equals
        /// the number of strips, which can be fewer than threadCount.
        /// </summary>
        public void splitImage(int threadCount) {
           
            cutImage(threadCount);
            int pieceCount = picboxList.Count;
            
            for (int i = 0; i < pieceCount; i++) {
                startThread(i);
            }
            while (this.finishCount != pieceCount) {
                Thread.Sleep(100);
            }
        }
        //首先把大图切为小图
        private void cutImage(int threadCount) {
            String debugDir = GetPara.getDebugDir();
            // The +1 makes threadCount*step exceed the height, so there are at most threadCount
            // strips. For a height of 1000 and 3 threads, step is 334 and strips start at 0, 334
            // and 668. For a height of 2, step is 1 and only 2 strips are made. A threadCount of 0
            // throws DivideByZeroException.
            step = picbox.Height / threadCount + 1;
            for (int k = 0; k < picbox.Height; k = k + step) {
                 Rectangle rect = new Rectangle(0, k, picbox.Width, step);
                 Image newImage = ImageUtil.copyImage(picbox, rect);

                picboxList.Add(newImage);
            }
        }


        //启动线程
        private void startThread(int threadId) {
            ParameterizedThreadStart threadStart = new ParameterizedThreadStart(executeSplit);
            Thread thread = new Thread(threadStart);
            thread.Start(threadId);
        }

        /// <summary>
        /// Thread body: objThreadId is the strip index into picboxList and is also used for the y
        /// offset.
        /// </summary>
        private void executeSplit(Object objThreadId) {
            Console.WriteLine("SplitImageByThread.executeSplit........");
            int threadId = (int)objThreadId;
            List<DetailRect> detailRectList;
            // With an id the strips add to the registered list, else each strip has its own.
            if (detailRectListId != null)
            {
                detailRectList = (List<DetailRect>)DetailRectUtil.detailRectListTalble[detailRectListId];
                if (detailRectList == null)
                {
                    detailRectList = new List<DetailRect>();
                }
            }
            else {
                detailRectList = new List<DetailRect>();
            }
            
            
            List<Rectangle> rectList = new List<Rectangle>();
            List<List<POS>> pointListList = new List<List<POS>>();

            Bitmap newBmp = new Bitmap(picboxList[threadId]);
            FastBitmap logFastBmp = new FastBitmap(newBmp);

            // This black canvas of the strip's size has block points painted white and chosen
            // blocks outlined in red.
            Bitmap newBmp2 = new Bitmap(logFastBmp.Width, logFastBmp.Height);
            FastBitmap newFastBmp = new FastBitmap(newBmp2);



            Graphics newGraphicsByBitmap = Graphics.FromImage(newFastBmp._bitmap);
            newGraphicsByBitmap.FillRectangle(Brushes.Black, 0, 0, newFastBmp.Width, newFastBmp.Height);
            newGraphicsByBitmap.Dispose();
            
            // Block analysis runs on a colour-inverted copy of the strip, not on the strip itself.
            Bitmap antiBmp = ImageUtil.antiColor(newBmp);
            Board board = new Board(antiBmp);
            BlockAnalysis blockAnalysis = new BlockAnalysis(board);

            POS prepos = null;

            logFastBmp.Lock();
            newFastBmp.Lock();
          
            // The search runs on logFastBmp, where each found block's points have already been
            // painted black.
            POS nextpos = ImageProcess.getFirstPoint(logFastBmp, prepos, true);
            while (nextpos != null) {
                List<POS> pointList = blockAnalysis.getBlock(board, nextpos, 1000000, threadId);
                for (int k = 0; k < pointList.Count; k++)
                {
                    POS newPos = pointList[k];
                    logFastBmp.SetPixel(newPos.iposX, newPos.iposY, Color.Black);
                }

                for (int k = 0; k < pointList.Count; k++) {
                    POS mypos = pointList[k];
                    newFastBmp.SetPixel(mypos.iposX, mypos.iposY, Color.White);
                }

                prepos = nextpos;
                nextpos = ImageProcess.getFirstPoint(logFastBmp, prepos, true);
                Rectangle rect = ImageProcess.getBlockRect(pointList);
                // getBlockRect gives coordinates inside the strip, so threadId*step is added to y.
                // In strip 2 with step 334, a local y of 10 becomes 678.
                rect = new Rectangle(rect.Left, rect.Top + threadId * step, rect.Width, rect.Height);

                if (rect.Width == 27 && rect.Height == 12 && rect.X == 4 && rect.Y == 2810) {
                    Console.WriteLine("-------------------found the point " + rect.ToString());
                }


                DetailRect detailRect = new DetailRect();
                detailRect.pointList1 = pointList;
                detailRect.rect = rect;
                // With a registered id, every worker adds to the same list, so the add must be
                // locked.
                lock (detailRectList)
                {
                    detailRectList.Add(detailRect);
                }
                pointListList.Add(pointList);
                rectList.Add(rect);
                if(!findLongLine){
                    //很大的块，先不考虑
                    if (rect.Width < 100 && rect.Height < 100)
                    {
                        // Graphics cannot draw while the FastBitmap holds its lock, so it is
                        // released here and taken again after drawing.
                        newFastBmp.Unlock();
                        Graphics newGraphics = Graphics.FromImage(newBmp2);
                        Pen newPen = new Pen(Color.Red);
                        // newBmp2 is the strip, so the rectangle is drawn without the strip offset.
                        newGraphics.DrawRectangle(newPen, rect.X, rect.Y - threadId * step, rect.Width, rect.Height);
                        newPen.Dispose();
                        newGraphics.Dispose();

                        newFastBmp.Lock();
                    }
                }else{
                    //很大的块，找矩形地方
                    if (rect.Width >200 || rect.Height>200)
                    {
                        newFastBmp.Unlock();
                        Graphics newGraphics = Graphics.FromImage(newBmp2);
                        Pen newPen = new Pen(Color.Red);
                        newGraphics.DrawRectangle(newPen, rect.X, rect.Y - threadId * step, rect.Width, rect.Height);
                        newPen.Dispose();
                        newGraphics.Dispose();

                        newFastBmp.Lock();
                    }
                }


            }
            // The locks are released before the bitmaps they wrap are disposed.
            logFastBmp.Unlock();
            newFastBmp.Unlock();
            newBmp.Dispose();
            newBmp2.Dispose();
            antiBmp.Dispose();
            // This frees the strip image, so picboxList entries cannot be used after splitImage
            // returns.
            picboxList[threadId].Dispose();
            // The count is raised in the same lock as AddRange, so a thread's rectangles are added
            // before it is counted as finished.
            lock (rectListList)
            {
                rectListList.AddRange(rectList);
                finishCount++;
            }
        }


      


       
    }
}
