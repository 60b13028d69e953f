namespace DllConvertToVector
{
    using DllBasicStruct;
    using System;
    using System.Collections.Generic;

    public class ConvertToVector
    {
        // turns a block in walk order into polyline nodes: every pointCount-th point and the
        // last one are taken, and between the first and the last only the points where the
        // direction turns by more than degree are kept
        public static List<POS> convertToVector(List<POS> block, int pointCount, int degree)
        {
            List<POS> sampleList = new List<POS>();
            for (int k = 0; k < block.Count; k += pointCount)
                sampleList.Add(block[k]);
            if (block.Count > 0 && sampleList[sampleList.Count - 1] != block[block.Count - 1])
                sampleList.Add(block[block.Count - 1]);

            List<POS> vectorList = new List<POS>();
            for (int k = 0; k < sampleList.Count; k++)
            {
                if (k == 0 || k == sampleList.Count - 1
                    || turnDegree(sampleList[k - 1], sampleList[k], sampleList[k + 1]) > degree)
                    vectorList.Add(sampleList[k]);
            }
            return vectorList;
        }

        // the turn of direction at p2, in degrees from 0 to 180
        static double turnDegree(POS p1, POS p2, POS p3)
        {
            double a1 = Math.Atan2(p2.iposY - p1.iposY, p2.iposX - p1.iposX);
            double a2 = Math.Atan2(p3.iposY - p2.iposY, p3.iposX - p2.iposX);
            double turn = Math.Abs(a2 - a1) * 180 / Math.PI;
            return turn > 180 ? 360 - turn : turn;
        }
    }
}
