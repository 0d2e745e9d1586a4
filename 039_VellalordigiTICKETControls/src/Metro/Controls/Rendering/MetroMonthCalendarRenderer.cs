/*
 * Sizes month calendar controls from the owner's single-month size, its grid of shown months and
 * its border, without measuring any text.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroMonthCalendarRenderer : MetroRendererBase<IMetroMonthCalendar>
    {
        private static IMetroRenderer _Default = new MetroMonthCalendarRenderer();

        [NotNull]
        public static IMetroRenderer Default => _Default;

        /// <summary>
        /// One month size per shown month, plus the border.
        /// </summary>
        protected override Size GetPreferredSize(IMetroMonthCalendar owner, Size proposedSize)
        {
            Size month = owner.SingleMonthSize;
            Size dimensions = owner.CalendarDimensions;
            Padding border = owner.CurrentBorderThickness;
            // Example: a 180x150 month in a 2x1 grid with a 1-pixel border on each side gives
            // 2*180+2 = 362 wide by 150+2 = 152 high.
            return new Size(month.Width * dimensions.Width + border.Horizontal, month.Height * dimensions.Height + border.Vertical);
        }
    }
}
