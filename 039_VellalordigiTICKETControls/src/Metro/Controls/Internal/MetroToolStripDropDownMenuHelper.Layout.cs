using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal static partial class MetroToolStripDropDownMenuHelper
    {
        private static readonly MethodInfo _CalculateInternalLayoutMetricsMethod = typeof(ToolStripDropDownMenu).GetMethod("CalculateInternalLayoutMetrics", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Has the menu recompute its item, image and text metrics, as it does before a layout.
        /// </summary>
        private static void CalculateInternalLayoutMetrics(ToolStripDropDownMenu owner)
        {
            _CalculateInternalLayoutMetricsMethod.Invoke(owner, null);
        }
    }
}
