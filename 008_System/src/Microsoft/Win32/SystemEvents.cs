/*
 * Static events whose add and remove accessors are empty, so subscribing stores nothing and no
 * handler is ever invoked. Most of them carry Obsolete, which makes a subscription a compile-time
 * warning.
 */
using System;

namespace Microsoft.Win32
{
    public static class SystemEvents
    {
        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler DisplaySettingsChanging { add { } remove { } }

        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler DisplaySettingsChanged { add { } remove { } }

        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler EventsThreadShutdown { add { } remove { } }

        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler InstalledFontsChanged { add { } remove { } }

        /// <summary>
        /// Besides the Obsolete warning, Browsable(false) and EditorBrowsableState.Never hide this
        /// event from designers and code completion.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("This event has been deprecated. http://go.microsoft.com/fwlink/?linkid=14202")]
        public static event EventHandler LowMemory { add { } remove { } }

        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler PaletteChanged { add { } remove { } }

        [Obsolete("Not supported (will never fire)")]
        public static event EventHandler TimeChanged { add { } remove { } }

        /// <summary>
        /// Unlike the others it has no Obsolete attribute, so subscribing compiles without a
        /// warning, though the handler is still discarded.
        /// </summary>
        public static event UserPreferenceChangedEventHandler UserPreferenceChanged { add { } remove { } }
    }
}
