/*
 * Provides helpers shared by the metro components: a process-wide design-mode flag, a
 * preferred-size query that runs with style validation paused, and a conversion from screen points
 * to window points. The design-mode flag is worked out on first read from the current process name
 * and cached in two static fields. After that, every later read returns the cached value.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls { 

    internal static class MetroComponentExtends
    {
        private static Boolean _DesignMode;
        /// <summary>
        /// Set after the first lookup so the process name is read only once. The two fields are
        /// written without a lock, so two threads reading at the same time may both do the lookup,
        /// but they store the same result.
        /// </summary>
        private static Boolean _DesignModeKnown;

        public static Boolean DesignMode
        {
            get
            {
                if (!_DesignModeKnown)
                {
                    // Only the process name is compared, so a control hosted by any other process
                    // reports false.
                    _DesignMode = Process.GetCurrentProcess().ProcessName == "devenv";
                    _DesignModeKnown = true;
                }
                return _DesignMode;
            }
        }

        public static Size GetPreferredSizeNoValidate([NotNull] this IMetroComponent component, Size proposedSize)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }
            // Validation is paused only for the size query and resumed before the size is
            // returned.
            component.Style.SuspendValidation();
            Size size = component.GetPreferredSize(proposedSize);
            component.Style.ResumeValidation();
            return size;
        }

        /// <summary>
        /// The source argument is ignored, so every component gets the same process-wide answer.
        /// </summary>
        public static Boolean IsDesignMode(this System.ComponentModel.IComponent source)
        {
            return DesignMode;
        }

        public static Point ScreenToWindow([NotNull] this Control source, Point value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Subtracts the window's top-left corner on the screen, frame included, so the result
            // is relative to the window, not to its client area.
            return Messages.NonClientHelper.ScreenToWindow(source.Handle, value);
        }
    }
}
