/*
 * Supplies the horizontal case of ScrollProperties: page size follows the parent's client width,
 * orientation is SB_HORZ, and the horizontal display position is the negated base value.
 */
namespace System.Windows.Forms
{
    public class HScrollProperties : ScrollProperties
    {
        private const int SB_HORZ = 0;

        internal override int PageSize { get { return ParentControl.ClientRectangle.Width; } }

        internal override int Orientation { get { return SB_HORZ; } }

        internal override int HorizontalDisplayPosition { get { return -value; } }

        internal override int VerticalDisplayPosition { get { return ParentControl.DisplayRectangle.Y; } }
        public HScrollProperties(ScrollableControlCF container) : base(container)
        {
        }
    }
}
