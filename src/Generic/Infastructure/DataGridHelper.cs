using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LanviTia.Generic.Infastructure
{
    public static class DataGridHelper
    {
        /// <summary>
        /// The row at index, or null when its container has not been generated (for example a row
        /// scrolled out of a virtualised grid).
        /// </summary>
        public static DataGridRow GetRow(DataGrid dataGrid, int index)
        {
            return dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
        }

        /// <summary>
        /// The cell at row and column, or null when the row or its cell has not been generated.
        /// The cell is the parent of the column's content in that row.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, int row, int column)
        {
            DataGridRow dataGridRow = GetRow(dataGrid, row);
            if (dataGridRow == null)
                return null;

            FrameworkElement content = dataGrid.Columns[column].GetCellContent(dataGridRow);
            if (content == null)
                return null;

            return content.Parent as DataGridCell;
        }

        /// <summary>
        /// The cell under the mouse in the grid that raised the event, or null when the click was
        /// not on a cell (headers, empty space).
        /// </summary>
        public static DataGridCell CellClicked(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            HitTestResult hit = VisualTreeHelper.HitTest(dataGrid, e.GetPosition(dataGrid));
            if (hit == null)
                return null;

            return VisualTreeHelpers.FindAncestor<DataGridCell>(hit.VisualHit);
        }
    }
}
