using System;
using System.Diagnostics;

namespace System.Threading
{
    /// <summary>
    /// Wait-timeout arithmetic on a 32-bit millisecond clock that wraps, so elapsed time stays
    /// correct across the wrap.
    /// </summary>
    internal static class TimeoutHelper
    {
        // Returns the current time in milliseconds as a uint.  TickCount in managed code is always an 
        // int but in WinCE the native TickCount is 64-bit but the function allows us to bit-cast it 
        // to its 32 bit counterpart which wraps correctly.
        public static uint GetTime()
        {
            return unchecked((uint)Environment.TickCount);
        }

        //GetTime is expected to be called at the beginning of the timed operation to get the StartTime
        //This function is expected to be called to get the new TimeOut Value after an unblocking event to update the 
        //original timeout by subtracting the time elapsed since the StartTime
        public static Int32 UpdateTimeOut(uint startTime, Int32 originalWaitMillisecondsTimeout)
        {
            Debug.Assert(originalWaitMillisecondsTimeout != Timeout.Infinite);
            // The function must be called in case the time out is not infinite
            uint elapsedMilliseconds = (unchecked(GetTime() - startTime));
            //Check the elapsed milliseconds is greater than max int because this property is uint
            if (elapsedMilliseconds > int.MaxValue)
            {
                // An elapsed value above int.MaxValue would turn negative when cast to int, so the
                // wait is treated as already expired.
                return 0;
            }

            //subtract the elapsed time from the current wait time
            int currentWaitTimeout = originalWaitMillisecondsTimeout - (int)elapsedMilliseconds;
            // Example: timeout 1000, start 4294967000, now 200 gives elapsed 496 across the wrap,
            // so 504 is returned.
            if (currentWaitTimeout <= 0)
                return 0;

            return currentWaitTimeout;
        }

    }
}
