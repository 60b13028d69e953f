namespace DllDetailRect
{
    using DllBasicStruct;
    using System.Collections.Generic;
    using System.Drawing;

    // a block's points and rectangle
    public class DetailRect
    {
        public List<POS> pointList1;
        public Rectangle rect;
    }
}
