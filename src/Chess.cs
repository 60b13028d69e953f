namespace DllBasicStruct
{
    // one cell of a board
    public class Chess
    {
        public enum ChessType { empty, black, white }

        public ChessType type;

        // set when a block search from this cell stopped at its size limit
        public bool IsBlocked = false;
    }
}
