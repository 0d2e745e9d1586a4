/*
 * Manual-reset wait handle whose long waits run in slices of 500 ms, writing a debug line after
 * each slice that ends unsignalled. Waits without a limit loop until the event is set, so they
 * only ever return true.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
namespace Vellalor.digiTICKET.Utilities.Threading
{
	public class UiFriendlyManualResetEvent : EventWaitHandle
	{
		private const int REFRESH_INTERVAL = 500;
		public UiFriendlyManualResetEvent(bool initialState) : base(initialState, EventResetMode.ManualReset)
		{
		}

		public override bool WaitOne()
		{
			return WaitOne(false);
		}
		private bool WaitOne(bool exitContext)
		{
			bool result;
			while (!(result = base.WaitOne(REFRESH_INTERVAL, exitContext)))
			{
				DebugX.WriteLine("Bing");
			}
			return result;
		}
		public override bool WaitOne(int millisecondsTimeout, bool exitContext)
		{
			bool result;
			if (millisecondsTimeout < 0)
			{
				result = WaitOne(exitContext);
			}
			else if (millisecondsTimeout > REFRESH_INTERVAL)
			{
				// The deadline is checked only after a slice, so the wait can overrun by up to one
				// slice. A 1200 ms wait runs slices ending near 500, 1000 and 1500 ms, then
				// returns false. exitContext is not passed to these slices.
				var expirationTime = (DateTime.UtcNow.Add(TimeSpan.FromMilliseconds(millisecondsTimeout)));
				while (!(result = base.WaitOne(REFRESH_INTERVAL, false)) && DateTime.UtcNow <= expirationTime)
				{
					DebugX.WriteLine("Bing");
				}
			}
			else
			{
				result = base.WaitOne(millisecondsTimeout, exitContext);
			}
			return result;
		}
	}
}
