/*
 * Extension methods on a DirectShow IMediaControl that turn failing HRESULTs from run, pause and
 * stop into exceptions, and read the graph's state.
 */
using System;

namespace System.Native.DirectShow.Interfaces {
    internal static class IMediaControlExtends {
        public static void EnsureRun(this IMediaControl source) {
            int hr = source.Run();
            // Both 0 (S_OK) and 1 (S_FALSE) count as success; S_FALSE means the state change is
            // still under way.
            if (hr != 0 && hr != 1) throw new System.ComponentModel.Win32Exception(hr);
        }
        public static void EnsurePause(this IMediaControl source) {
            int hr = source.Pause();
            if (hr != 0 && hr != 1) throw new System.ComponentModel.Win32Exception(hr);
        }

        public static void EnsureStop(this IMediaControl source) {
            int hr = source.Stop();
            if (hr != 0 && hr != 1) throw new System.ComponentModel.Win32Exception(hr);
        }

        public static FilterState GetFilterState(this IMediaControl source) {
            if (source == null) throw new ArgumentNullException("source");

            FilterState state;
            // A timeout of -1 waits indefinitely for any pending transition.
            source.GetState(-1, out state);
            return state;
        }
    }
}
