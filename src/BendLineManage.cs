namespace DllBendLineManage
{
    using DllBasicStruct;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class BendLineManage
    {
        // a point farther than this from a piece's chord is a bend
        private static double bendDistance = 2.0;

        // cuts a block, in walk order, at its bend points; blockNew gets the bend points,
        // featureList the block's two end points
        public static List<List<POS>> splitBlockByMaxPoint(Bitmap picbox, Board board, List<POS> block,
            out List<POS> blockNew, out List<POS> featureList, int phaseNumber)
        {
            blockNew = new List<POS>();
            featureList = new List<POS>();
            List<List<POS>> blockLists = new List<List<POS>>();
            if (block.Count == 0)
                return blockLists;
            featureList.Add(block[0]);
            featureList.Add(block[block.Count - 1]);

            // pieces still to look at, as first and last index
            List<int> cutList = new List<int>();
            Stack<int[]> pieces = new Stack<int[]>();
            pieces.Push(new int[] { 0, block.Count - 1 });
            while (pieces.Count > 0)
            {
                int[] piece = pieces.Pop();
                int farIndex = -1;
                double farDistance = bendDistance;
                for (int k = piece[0] + 1; k < piece[1]; k++)
                {
                    double dis = distanceToLine(block[k], block[piece[0]], block[piece[1]]);
                    if (dis > farDistance)
                    {
                        farDistance = dis;
                        farIndex = k;
                    }
                }
                if (farIndex < 0)
                    continue;
                cutList.Add(farIndex);
                pieces.Push(new int[] { piece[0], farIndex });
                pieces.Push(new int[] { farIndex, piece[1] });
            }
            cutList.Sort();

            int start = 0;
            for (int k = 0; k < cutList.Count; k++)
            {
                blockNew.Add(block[cutList[k]]);
                blockLists.Add(block.GetRange(start, cutList[k] - start + 1));
                start = cutList[k];
            }
            blockLists.Add(block.GetRange(start, block.Count - start));
            return blockLists;
        }

        // distance from p to the line through a and b, or to a where the two coincide
        static double distanceToLine(POS p, POS a, POS b)
        {
            double dx = b.iposX - a.iposX;
            double dy = b.iposY - a.iposY;
            double px = p.iposX - a.iposX;
            double py = p.iposY - a.iposY;
            double len = Math.Sqrt(dx * dx + dy * dy);
            if (len == 0)
                return Math.Sqrt(px * px + py * py);
            return Math.Abs(dx * py - dy * px) / len;
        }
    }
}
