namespace DllBlockAnalysis
{
    using DllBasicStruct;
    using System.Collections.Generic;

    // finds the block of cells that a seed cell belongs to
    public class BlockAnalysis
    {
        // each method works on the board it is given
        public BlockAnalysis(Board board)
        {
        }

        // the cells of the seed's type joined through the 8 neighbours
        public List<POS> getBlock(Board board, POS seed, int maxCount, int threadId)
        {
            return walkBlock(board, seed, maxCount, 1, false);
        }

        // the same through the 4 neighbours only
        public List<POS> getBlock_rigid(Board board, POS seed, int maxCount)
        {
            return walkBlock(board, seed, maxCount, 1, true);
        }

        // cells join when both x and y differ by at most step; points in walk order
        public List<POS> getBlock4Vector(ref Board board, POS seed, int maxCount, int step)
        {
            return walkBlock(board, seed, maxCount, step, false);
        }

        // the 8-neighbour block in walk order
        public List<POS> getBlock_GridLine(Board board, POS seed, int maxCount)
        {
            return walkBlock(board, seed, maxCount, 1, false);
        }

        // depth-first walk from the seed, nearer cells first, with an explicit stack;
        // stops at maxCount points and then marks the seed's cell as blocked
        private List<POS> walkBlock(Board board, POS seed, int maxCount, int step, bool rigid)
        {
            // neighbour offsets, nearest first
            List<int[]> offsets = new List<int[]>();
            for (int d = 1; d <= 2 * step * step; d++)
                for (int dx = -step; dx <= step; dx++)
                    for (int dy = -step; dy <= step; dy++)
                    {
                        if (dx * dx + dy * dy != d) continue;
                        if (rigid && dx != 0 && dy != 0) continue;
                        offsets.Add(new int[] { dx, dy });
                    }

            Chess.ChessType type = board.m_Board[seed.iposX, seed.iposY].type;
            List<POS> block = new List<POS>();
            HashSet<int> visited = new HashSet<int>();
            // each stack entry: x, y and the index of the next offset to try
            Stack<int[]> stack = new Stack<int[]>();

            block.Add(new POS(seed.iposX, seed.iposY, board.boardSizeX, board.boardSizeY, -10000000, 10000000));
            visited.Add(seed.iposY * board.boardSizeX + seed.iposX);
            stack.Push(new int[] { seed.iposX, seed.iposY, 0 });
            while (stack.Count > 0)
            {
                int[] top = stack.Peek();
                if (top[2] == offsets.Count)
                {
                    stack.Pop();
                    continue;
                }
                int x = top[0] + offsets[top[2]][0];
                int y = top[1] + offsets[top[2]][1];
                top[2]++;
                if (x < 0 || y < 0 || x >= board.boardSizeX || y >= board.boardSizeY) continue;
                if (board.m_Board[x, y].type != type || type == Chess.ChessType.empty) continue;
                if (!visited.Add(y * board.boardSizeX + x)) continue;

                if (block.Count >= maxCount)
                {
                    board.m_Board[seed.iposX, seed.iposY].IsBlocked = true;
                    break;
                }
                block.Add(new POS(x, y, board.boardSizeX, board.boardSizeY, -10000000, 10000000));
                stack.Push(new int[] { x, y, 0 });
            }
            return block;
        }
    }
}
