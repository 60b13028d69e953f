namespace DllBasicStruct
{
    // a point of a picture
    public class POS
    {
        public int iposX;
        public int iposY;

        // width, height: the size of the picture the point lies in; min, max: bounds that
        // every caller passes as -10000000 and 10000000
        public POS(int x, int y, int width, int height, int min, int max)
        {
            iposX = x;
            iposY = y;
        }
    }
}
