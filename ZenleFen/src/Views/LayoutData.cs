/*
 * Holds the result of a grid layout pass in one value: the number of visible children, the cell
 * size, and the row and column counts.
 */
using Xamarin.Forms;

namespace ZenleFen.Views
{
    internal struct LayoutData
    {
        public int VisibleChildCount { get; private set; }

        public Size CellSize { get; private set; }

        public int Rows { get; private set; }

        public int Columns { get; private set; }

        public LayoutData(int visibleChildCount, Size cellSize, int rows, int columns)
            : this()
        {
            VisibleChildCount = visibleChildCount;
            CellSize = cellSize;
            Rows = rows;
            Columns = columns;
        }
    }
}
