/*
 * Waits for a "FileName" source value, polling every SleepMilliseconds, then removes it and logs
 * it.
 */
using System;
using System.Threading;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class LogWatchedFileNames : Instantiables.Activity
    {
        private const Int32 DEFAULT_SLEEP_MILLISECONDS = 500;

        public Int32 SleepMilliseconds { get; set; }

        public LogWatchedFileNames() => SleepMilliseconds = DEFAULT_SLEEP_MILLISECONDS;

        protected override void OnInvoke()
        {
            String filename;

            // There is no timeout, so the invocation blocks until a value can be removed, and each
            // removal consumes the value so it is logged once.
            while (!this.TryRemoveFirstSourceFuzzy<String>("FileName", out filename))
            {
                Thread.Sleep(SleepMilliseconds);
            }

            ParentSequence.LogInfo("FileSystemWatcher Reported:  " + filename);
        }
    }
}
