/*
 * Static helpers for WinForms controls. One computes a control's bounds in screen coordinates. The
 * others set control styles from outside the control by calling Control's non-public SetStyle
 * method through reflection. That method is looked up once, and if the lookup finds nothing, the
 * style calls do nothing.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface {
    public static class ControlHelper {
        private static readonly MethodInfo _SetStyleMethodInfo = typeof(Control).GetMethod("SetStyle",
            BindingFlags.Instance | BindingFlags.NonPublic);
        private static Boolean _IsDesignMode = AppConfig.IsDesignMode;

        public static Boolean IsDesignMode {
            get { return _IsDesignMode; }
        }

        public static Rectangle GetAbsoluteBounds(Control control) {
            // The client origin is mapped to the screen, but the size comes from Bounds, which
            // also includes the non-client area.
            Point absoluteLocation = control.PointToScreen(new Point(0, 0));
            return new Rectangle(absoluteLocation, control.Bounds.Size);
        }

        public static void SetStyle(Control control, ControlStyles styles, Boolean value) {
            if (_SetStyleMethodInfo != null) {
                _SetStyleMethodInfo.Invoke(control, new Object[] { styles, value });
            }
        }

        public static void SetDoubleBuffered(Control control, Boolean value) {
            if (value) {
                // Turning double buffering on also sets AllPaintingInWmPaint; turning it off
                // clears only DoubleBuffer.
                SetStyle(control, ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            } else {
                SetStyle(control, ControlStyles.DoubleBuffer, false);
            }
        }
    }
}
