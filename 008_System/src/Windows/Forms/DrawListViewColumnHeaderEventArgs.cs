/*
 * Carries what a column-header owner-draw handler needs (graphics surface, bounds, column index,
 * header, state, colors and font) as read-only values fixed at construction. A handler may paint
 * the header itself or call DrawBackground and DrawText for a default raised, bordered look. The
 * parameterless DrawText derives alignment flags from the header and forwards them to the overload
 * that takes flags, which does the actual measuring and drawing. DrawDefault is the only writable
 * member.
 */
namespace System.Windows.Forms
{
    /// <summary>
    /// Provides data for the DrawListViewColumnHeader event.
    /// </summary>
    public class DrawListViewColumnHeaderEventArgs : EventArgs
    {
        private readonly System.Drawing.Graphics _Graphics;
        private readonly System.Drawing.Rectangle _Bounds;
        private readonly int _ColumnIndex;
        private readonly ColumnHeader _Header;
        private readonly ListViewItemStates _State;
        private readonly System.Drawing.Color _ForeColor;
        private readonly System.Drawing.Color _BackColor;
        private readonly System.Drawing.Font _Font;
        public bool DrawDefault { get; set; }
        public System.Drawing.Graphics Graphics { get { return _Graphics; } }
        public System.Drawing.Rectangle Bounds { get { return _Bounds; } }
        public int ColumnIndex { get { return _ColumnIndex; } }
        public ColumnHeader Header { get { return _Header; } }
        public ListViewItemStates State { get { return _State; } }
        public System.Drawing.Color ForeColor { get { return _ForeColor; } }
        public System.Drawing.Color BackColor { get { return _BackColor; } }
        public System.Drawing.Font Font { get { return _Font; } }
        public DrawListViewColumnHeaderEventArgs(
            System.Drawing.Graphics graphics,
            System.Drawing.Rectangle bounds,
            int columnIndex,
            ColumnHeader header,
            ListViewItemStates state,
            System.Drawing.Color foreColor,
            System.Drawing.Color backColor,
            System.Drawing.Font font)
        {
            _Graphics = graphics;
            _Bounds = bounds;
            _ColumnIndex = columnIndex;
            _Header = header;
            _State = state;
            _ForeColor = foreColor;
            _BackColor = backColor;
            _Font = font;
        }

        /// <summary>
        /// Draws the background.
        /// </summary>
        public void DrawBackground()
        {
            // The brush is created per call from the stored back color and disposed by the using
            // block; it fills the whole bounds before any border is drawn over it.
            using (var brush = new System.Drawing.SolidBrush(_BackColor))
            {
                _Graphics.FillRectangle(brush, _Bounds);
            }
            // Rectangle is a struct, so shrinking r leaves _Bounds untouched. DrawRectangle
            // outlines from X to X+Width inclusive, so removing one pixel keeps the outline inside
            // the bounds: bounds 0,0,100,20 give an outline covering columns 0..99 and rows 0..19.
            var r = _Bounds;
            r.Width -= 1;
            r.Height -= 1;
            _Graphics.DrawRectangle(System.Drawing.SystemPens.ControlDarkDark, r);
            // Shrinking again puts Right at 98 and Bottom at 18 in that example. The light lines
            // then redraw the outline's top and left edges, and the dark lines sit one pixel
            // inside its right and bottom edges, giving a raised bevel.
            r.Width -= 1;
            r.Height -= 1;
            _Graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, r.X, r.Y, r.Right, r.Y);
            _Graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, r.X, r.Y, r.X, r.Bottom);
            _Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.X + 1, r.Bottom, r.Right, r.Bottom);
            _Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.Right, r.Y + 1, r.Right, r.Bottom);
        }

        /// <summary>
        /// Draws the header text with the default format.
        /// </summary>
        public void DrawText()
        {
            // Center and Right map to their flags, and any other alignment value falls back to
            // Left.
            var flags = _Header.TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter
                        : _Header.TextAlign == HorizontalAlignment.Right ? TextFormatFlags.Right
                        : TextFormatFlags.Left;
            // WordEllipsis trims text that does not fit the narrowed rectangle with an ellipsis
            // instead of clipping it mid-glyph.
            flags |= TextFormatFlags.WordEllipsis;

            DrawText(flags);
        }
        /// <summary>
        /// Draws the header text with the specified <see cref="TextFormatFlags"/>.
        /// </summary>
        /// <param name="flags">A combination of <see cref="TextFormatFlags"/> values that specifies the parameters of the to apply to the text.</param>
        public void DrawText(TextFormatFlags flags)
        {
            var text = _Header.Text;
            // The side margin is the measured width of one space in the header font. If a space
            // measures 4 px, a header 100 px wide at x=0 gets a text area from x=4 that is 92 px
            // wide, because Inflate with a negative width removes the margin from both sides.
            var marginWidth = TextRenderer.MeasureText(" ", _Font).Width;
            var r = _Bounds;
            r.Inflate(-marginWidth, 0);
            TextRenderer.DrawText(_Graphics, text, _Font, r, _ForeColor, flags);
        }
    }
}
