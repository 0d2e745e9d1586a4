/*
 * Holds the two endpoints of a line segment as four public, mutable integer coordinates, which the
 * constructor sets in one call.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal struct Line
    {
        #region Constructors

        public Line(int x1, int y1, int x2, int y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        #endregion

        #region Fields

        public int X1;
        public int Y1;
        public int X2;
        public int Y2;

        #endregion
    }
}
