/*
 * Holds a line segment as its two end points, p1 and p2.
 */
namespace DllBasicStruct
{
    using System.Drawing;

    public class Line
    {
        public Point p1;
        public Point p2;
    }
}
