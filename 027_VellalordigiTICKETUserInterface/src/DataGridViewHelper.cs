/*
 * Small helpers for setting up a WinForms DataGridView: choose a column class from a value type,
 * map a horizontal alignment to a cell alignment, and stretch the last column to fill the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface
{
    public static class DataGridViewHelper
    {
        public static DataGridViewColumn CreateDataGridViewColumn(Type type)
        {
            DataGridViewColumn dataGridViewColumn;
            // A null type is treated as object and falls through to the text box column.
            var columnType = type ?? typeof(object);
            // Matching is by exact type, so a Bitmap, which derives from Image, still gets a text
            // box column.
            if (columnType == typeof(string))
            {
                dataGridViewColumn = new DataGridViewTextBoxColumn();
            }
            else if (columnType == typeof(bool))
            {
                dataGridViewColumn = new DataGridViewCheckBoxColumn(false);
            }
            else if (columnType == typeof(bool?))
            {
                // A nullable bool gets a three-state check box, so null can be shown as
                // indeterminate.
                dataGridViewColumn = new DataGridViewCheckBoxColumn(true);
            }
            else if (columnType == typeof(Image))
            {
                // The false argument means the values are Image objects rather than Icons.
                dataGridViewColumn = new DataGridViewImageColumn(false);
            }
            else if (columnType == typeof(Action))
            {
                dataGridViewColumn = new DataGridViewButtonColumn();
            }
            else
            {
                dataGridViewColumn = new DataGridViewTextBoxColumn();
            }
            return dataGridViewColumn;
        }


        public static DataGridViewContentAlignment ConvertAlignment(HorizontalAlignment alignment)
        {
            DataGridViewContentAlignment returnValue;
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    // Every mapping uses the vertical middle; for example, Right becomes
                    // MiddleRight.
                    returnValue = DataGridViewContentAlignment.MiddleLeft;
                    break;

                case HorizontalAlignment.Right:
                    returnValue = DataGridViewContentAlignment.MiddleRight;
                    break;

                case HorizontalAlignment.Center:
                    returnValue = DataGridViewContentAlignment.MiddleCenter;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("alignment");
            }
            return returnValue;
        }


        public static void MakeLastColumnFill(DataGridView dataGridView)
        {
            // The index is Count - 1, so a grid with no columns gets index -1, which the indexer
            // rejects.
            dataGridView.Columns[dataGridView.Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }
    }
}
