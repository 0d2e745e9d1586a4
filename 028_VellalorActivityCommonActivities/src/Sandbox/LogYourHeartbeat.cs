/*
 * Consumes the "Vitals" beat counts under the same key that BeatYourHeart writes and logs each
 * one, polling every SleepMilliseconds until a value arrives, which can block indefinitely.
 */
using System;
using System.Threading;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class LogYourHeartbeat : Instantiables.Activity
    {
        private const Int32 DEFAULT_SLEEP_MILLISECONDS = 500;

        public Int32 SleepMilliseconds { set; get; }

        public LogYourHeartbeat() => SleepMilliseconds = DEFAULT_SLEEP_MILLISECONDS;

        protected override void OnInvoke()
        {
            Int32 heartbeat;

            while (!this.TryRemoveFirstSourceFuzzy<Int32>("Vitals", out heartbeat))
            {
                Thread.Sleep(SleepMilliseconds);
            }

            ParentSequence.LogInfo($"You heart has beaten {heartbeat} times");

            Random random = new Random();
            // Then pauses for 100 to 2999 ms, because the upper bound is exclusive.
            Thread.Sleep(random.Next(100, 3000));
        }
    }
}
