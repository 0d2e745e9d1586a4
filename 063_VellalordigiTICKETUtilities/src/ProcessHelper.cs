/*
 * Detects whether another process with the same executable name as the current one is running, so
 * that startup code can stop by catching MatchingProcessExecutingException. The check runs again
 * on every read of IsApplicationAlreadyRunning, and no result is kept.
 */
using System.Diagnostics;
using System;
using System.IO;

using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Utilities {

    public static class ProcessHelper {
        public static bool IsApplicationAlreadyRunning { get { return GetIsApplicationAlreadyRunning(); } }
        public static void EnsureProcessNotAlreadyRunning() {
            DebugX.WriteLine("{0}.EnsureProcessNotAlreadyRunning()", typeof(ProcessHelper).Name);

            if (IsApplicationAlreadyRunning) {
                throw new MatchingProcessExecutingException("Process Already Running");
            }
        }

        private static bool GetIsApplicationAlreadyRunning() {
            //******Create a new Process variable******//
            Process module = Process.GetCurrentProcess();

            //******Get the entry Assembly******//
            String strEntryAssembly = module.MainModule.ModuleName;

            //******Get just the file name******//
            var appName = Path.GetFileNameWithoutExtension(strEntryAssembly) ?? string.Empty;

            //******Check the number of processes running with the above name******//
            Process[] pname = Process.GetProcessesByName(appName);
            // The process list includes the current process, so a count above one means another
            // instance exists. A name ending in .vshost is never reported as already running,
            // whatever the count.
            return !appName.EndsWith(".vshost", StringComparison.OrdinalIgnoreCase) && pname.Length > 1;
        }
    }
}
