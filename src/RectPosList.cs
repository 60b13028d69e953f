namespace DllBasicStruct
{
    using System.Collections.Generic;
    using System.Drawing;

    // a block's rectangle and its points
    public class RectPosList
    {
        public Rectangle rect;
        public List<POS> posList;
    }
}
