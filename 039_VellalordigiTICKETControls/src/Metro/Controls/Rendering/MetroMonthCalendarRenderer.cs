using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Adds nothing to the base renderer beyond a shared default instance.
    /// </summary>
    internal class MetroMonthCalendarRenderer : MetroRendererBase<IMetroMonthCalendar>
    {
        private static IMetroRenderer _Default = new MetroMonthCalendarRenderer();

        [NotNull]
        public static IMetroRenderer Default => _Default;
    }
}
