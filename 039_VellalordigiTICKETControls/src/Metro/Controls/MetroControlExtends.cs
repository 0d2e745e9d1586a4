/*
 * Extension methods for WinForms controls: lazy depth-first walks over a control's child tree, and
 * conversions between one-axis HorizontalAlignment and nine-point ContentAlignment. Both walks are
 * iterators, so nothing runs until enumeration starts. Converting HorizontalAlignment to
 * ContentAlignment and back returns the starting value; the reverse direction loses the vertical
 * position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    internal static class MetroControlExtends
    {
        /// <summary>
        /// Yields in pre-order, each child before its own descendants, and excludes the parent
        /// itself. Nested iterators stack one level per tree level.
        /// </summary>
        public static IEnumerable<Control> GetDescendants(this Control parent)
        {
            // As this is an iterator, the null check fires on the first MoveNext, not at the call.
            if (parent == null)
                throw new ArgumentNullException("parent");

            // Return all direct child controls
            foreach (Control child in parent.Controls)
            {
                yield return child;

                // Recursively return all descendants from direct children
                foreach (Control innerChild in child.GetDescendants())
                    yield return innerChild;
            }
        }

        public static IEnumerable<Control> GetDescendantsAndSelf(this Control parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            // The parent comes first, so the sequence always has at least one element.
            yield return parent;

            // Return all descendants from children
            foreach (Control childAndDescendants in parent.GetDescendants())
                yield return childAndDescendants;
        }

        public static ContentAlignment ToContentAlignment(this HorizontalAlignment source)
        {
            switch (source)
            {
                case HorizontalAlignment.Left:
                    // Every mapping lands on the middle row.
                    return ContentAlignment.MiddleLeft;
                case HorizontalAlignment.Right:
                    return ContentAlignment.MiddleRight;
                case HorizontalAlignment.Center:
                    return ContentAlignment.MiddleCenter;
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
        }

        public static HorizontalAlignment ToHorizontalAlignment(this ContentAlignment source)
        {
            switch (source)
            {
                // Only the column matters, e.g. BottomRight gives Right.
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return HorizontalAlignment.Left;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return HorizontalAlignment.Center;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return HorizontalAlignment.Right;
                // Combined or undefined values, such as two alignments ORed together, match no
                // case and throw.
                default:
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
        }
    }
}
