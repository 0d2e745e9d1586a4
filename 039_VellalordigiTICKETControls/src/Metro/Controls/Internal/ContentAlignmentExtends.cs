/*
 * Converts a System.Drawing ContentAlignment into a separate horizontal part and a vertical part,
 * using the HorizontalAlign and VerticalAlignment types from the visual-styles namespace. It has
 * one extension method. That method is a pure lookup with no shared state, so it can be called in
 * any order and from any caller. The caller passes one of the nine grid positions and gets both
 * parts back through out parameters.
 */
using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Static and stateless, so every call depends only on its argument.
    /// </summary>
    internal static class ContentAlignmentExtends
    {
        /// <summary>
        /// Splits a combined alignment into its vertical and horizontal parts; the Middle row maps
        /// to VerticalAlignment.Center.
        /// </summary>
        public static void Split(
            this ContentAlignment source,
            out HorizontalAlign horizontalAlign,
            out VerticalAlignment verticalAlign)
        {
            // Each case sets both out parameters before it breaks, which C# requires on a normal
            // return, while the default branch throws and so may leave them unset.
            switch (source)
            {
                // Example: TopCenter gives Top and Center, and BottomRight gives Bottom and Right.
                case ContentAlignment.TopLeft:
                    verticalAlign = VerticalAlignment.Top;
                    horizontalAlign = HorizontalAlign.Left;
                    break;
                case ContentAlignment.TopCenter:
                    verticalAlign = VerticalAlignment.Top;
                    horizontalAlign = HorizontalAlign.Center;
                    break;
                case ContentAlignment.TopRight:
                    verticalAlign = VerticalAlignment.Top;
                    horizontalAlign = HorizontalAlign.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    verticalAlign = VerticalAlignment.Center;
                    horizontalAlign = HorizontalAlign.Left;
                    break;
                case ContentAlignment.MiddleCenter:
                    verticalAlign = VerticalAlignment.Center;
                    horizontalAlign = HorizontalAlign.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    verticalAlign = VerticalAlignment.Center;
                    horizontalAlign = HorizontalAlign.Right;
                    break;
                case ContentAlignment.BottomLeft:
                    verticalAlign = VerticalAlignment.Bottom;
                    horizontalAlign = HorizontalAlign.Left;
                    break;
                case ContentAlignment.BottomCenter:
                    verticalAlign = VerticalAlignment.Bottom;
                    horizontalAlign = HorizontalAlign.Center;
                    break;
                case ContentAlignment.BottomRight:
                    verticalAlign = VerticalAlignment.Bottom;
                    horizontalAlign = HorizontalAlign.Right;
                    break;
                // Values that are not one of the nine single alignments, such as combined flags,
                // have no defined split and are rejected.
                default:
                    // The rejected value is passed as the exception's actual value, so the error
                    // shows which alignment was not recognized.
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
        }
    }
}
