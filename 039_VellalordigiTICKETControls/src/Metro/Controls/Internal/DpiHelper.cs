using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Logical (96 dpi) to device unit scaling for the screen, as the framework's own internal
    /// DpiHelper does for its tool strips.
    /// </summary>
    internal static class DpiHelper
    {
        private const int LOGICAL_DPI = 96;
        private static int _DeviceDpi;

        public static int DeviceDpi
        {
            get
            {
                if (_DeviceDpi == 0)
                {
                    using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                        _DeviceDpi = (int)Math.Round(graphics.DpiX);
                }
                return _DeviceDpi;
            }
        }

        public static bool IsScalingRequired
        {
            get { return DeviceDpi != LOGICAL_DPI; }
        }

        /// <summary>
        /// Paddings and arrows of tool strip menus are scaled along with their images.
        /// </summary>
        public static bool EnableToolStripHighDpiImprovements
        {
            get { return IsScalingRequired; }
        }

        public static int LogicalToDeviceUnitsX(int value)
        {
            return (int)Math.Round(value * (double)DeviceDpi / LOGICAL_DPI);
        }

        public static Size LogicalToDeviceUnits(Size value)
        {
            return new Size(LogicalToDeviceUnitsX(value.Width), LogicalToDeviceUnitsX(value.Height));
        }

        public static Padding LogicalToDeviceUnits(Padding value)
        {
            return new Padding(LogicalToDeviceUnitsX(value.Left), LogicalToDeviceUnitsX(value.Top), LogicalToDeviceUnitsX(value.Right), LogicalToDeviceUnitsX(value.Bottom));
        }
    }
}
