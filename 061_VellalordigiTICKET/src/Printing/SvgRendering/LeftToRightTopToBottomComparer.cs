using System.Collections.Generic;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    class LeftToRightTopToBottomComparer : IComparer<ISvgCommand>
    {
        /// <summary>
        /// Return a LeftToRightTopToBottomComparer.
        /// </summary>
        static public readonly LeftToRightTopToBottomComparer Default = new LeftToRightTopToBottomComparer();

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, 
        /// equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>A signed integer that indicates the relative values of x and y, as shown in the following table.Value Meaning Less than zero
        ///          x is less than y.Zero x equals y.Greater than zero x is greater than y.</returns>
        public int Compare(ISvgCommand x, ISvgCommand y)
        {
            // Commands are ordered top to bottom, then left to right, with nulls sorted last.
            // Equal positions compare as 0, so their relative order is not fixed by this comparer.
            var result = 0;

            if (x != null)
            {
                if (y != null)
                {
                    if (x.Bounds.Y < y.Bounds.Y)
                    {
                        result = -1;
                    }
                    else if (x.Bounds.Y > y.Bounds.Y)
                    {
                        result = 1;
                    }
                    else if (x.Bounds.X < y.Bounds.X)
                    {
                        result = -1;
                    }
                    else if (x.Bounds.X > y.Bounds.X)
                    {
                        result = 1;
                    }
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                if (y != null)
                {
                    result = 1;
                }
            }

            return result;
        }
    }
}
