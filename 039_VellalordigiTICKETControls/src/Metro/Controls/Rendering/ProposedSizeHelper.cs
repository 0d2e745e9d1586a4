/*
 * Helpers that shrink a proposed layout size by the space a renderer needs for borders or padding.
 * Following the WinForms GetPreferredSize convention, a width or height of 0 or int.MaxValue means
 * that axis is unconstrained. GetConstraintType works out which axes are bounded, and both Reduce
 * overloads subtract only along those axes, leaving open axes untouched.
 */
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal static class ProposedSizeHelper
    {

        /// <summary>
        /// For example, (200, 0) gives Width, (0, int.MaxValue) gives None and (200, 50) gives
        /// Both.
        /// </summary>
        public static ConstraintType GetConstraintType(Size proposedSize)
        {
            ConstraintType result;
            bool widthConstrained = proposedSize.Width != 0 && proposedSize.Width != int.MaxValue;
            bool heightConstrained = proposedSize.Height != 0 && proposedSize.Height != int.MaxValue;
            if (widthConstrained && heightConstrained)
            {
                result = ConstraintType.Both;
            }
            else if (widthConstrained)
            {
                result = ConstraintType.Width;
            }
            else if (heightConstrained)
            {
                result = ConstraintType.Height;
            }
            else
            {
                result = ConstraintType.None;
            }
            return result;
        }

        /// <summary>
        /// Returns a reduced copy. Results are clamped to at least 1, because 0 would turn a
        /// constrained axis into an unconstrained one. Example: (200, int.MaxValue).Reduce(10, 4)
        /// gives (190, int.MaxValue), and (5, 5).Reduce(10, 10) gives (1, 1).
        /// </summary>
        public static Size Reduce(this Size proposedSize, int width, int height)
        {
            Size result = proposedSize;
            switch (GetConstraintType(proposedSize))
            {
                case ConstraintType.None:
                {
                    break;
                }
                case ConstraintType.Width:
                {
                    result.Width = Math.Max(result.Width - width, 1);
                    break;
                }
                case ConstraintType.Height:
                {
                    result.Height = Math.Max(result.Height - height, 1);
                    break;
                }
                case ConstraintType.Both:
                {
                    result.Width = Math.Max(result.Width - width, 1);
                    result.Height = Math.Max(result.Height - height, 1);
                    break;
                }
                // Only reached by a ConstraintType value other than the four handled above.
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            return result;
        }

        /// <summary>
        /// Same rules as the extension overload, but the caller's size is changed in place instead
        /// of a copy being returned.
        /// </summary>
        public static void Reduce(ref Size proposedSize, int width, int height)
        {
            switch (GetConstraintType(proposedSize))
            {
                case ConstraintType.None:
                {
                    break;
                }
                case ConstraintType.Width:
                {
                    proposedSize.Width = Math.Max(proposedSize.Width - width, 1);
                    break;
                }
                case ConstraintType.Height:
                {
                    proposedSize.Height = Math.Max(proposedSize.Height - height, 1);
                    break;
                }
                case ConstraintType.Both:
                {
                    proposedSize.Width = Math.Max(proposedSize.Width - width, 1);
                    proposedSize.Height = Math.Max(proposedSize.Height - height, 1);
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

    }
}
