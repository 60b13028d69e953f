/*
 * Builds the grid of Chess cells that the block walks read, indexed [x, y] and sized to the
 * bitmap. Every cell is set black or white here, so the empty type appears only where a caller
 * sets it afterwards.
 */
namespace DllBasicStruct
{
    using DllFastBitmap;
    using System.Drawing;

    // the cells of a picture, read once: white where R+G+B >= 300, else black
    public class Board
    {
        public int boardSizeX;
        public int boardSizeY;
        public Chess[,] m_Board;

        public Board(Bitmap bmp)
        {
            boardSizeX = bmp.Width;
            boardSizeY = bmp.Height;
            m_Board = new Chess[boardSizeX, boardSizeY];

            FastBitmap fbmp = new FastBitmap(bmp);
            // The pixels are read from the copy that Lock makes, and Unlock releases the bitmap
            // once the grid is filled.
            fbmp.Lock();
            for (int x = 0; x < boardSizeX; x++)
                for (int y = 0; y < boardSizeY; y++)
                {
                    Color col = fbmp.GetPixel(x, y);
                    Chess chess = new Chess();
                    // A grey of 100 in each channel sums to exactly 300 and counts as white, while
                    // 99 in each gives 297 and counts as black.
                    chess.type = col.R + col.G + col.B >= 300 ? Chess.ChessType.white : Chess.ChessType.black;
                    m_Board[x, y] = chess;
                }
            fbmp.Unlock();
        }
    }
}
