/*
 * Small checks of native and asynchronous helpers: unchecked primitive conversion, list view and
 * month calendar calls whose results come back in native memory or structures, and two async
 * result types raced against their waiters. The async tests use bounded spins and waits, so a lost
 * signal fails the test instead of hanging it.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace System.Tests
{
    // 008's primitive conversion of the expression interpreter (System.Linq.jvm).
    public class ConversionTests
    {
        [Fact]
        public void ConvertsAValueOfTheSourceTypeToADifferentTarget()
        {
            Assert.Equal(5, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(short), typeof(int), (short)5));
            // Unchecked conversion truncates 3.7 to 3 and wraps -1 to 255 for a byte, as a C#
            // unchecked cast does, and 65 becomes 'A'.
            Assert.Equal(3L, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(double), typeof(long), 3.7));
            Assert.Equal((byte)255, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(int), typeof(byte), -1));
            Assert.Equal('A', Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(int), typeof(char), 65));
        }
    }

    // 010's list view group helpers (System.Native.Win32); the user32 stand-in answers the message.
    public class ListViewGroupTests
    {
        [Fact]
        public void GroupInfoByIndexHandsBackAGroupThatCarriesItsSize()
        {
            // The returned handle points to an LVGROUP whose first 32-bit field must hold the
            // structure's own marshalled size.
            using (var group = Native.Win32.ListView_GetGroupInfoByIndex(IntPtr.Zero, 0))
                Assert.Equal(Marshal.SizeOf(typeof(Native.LVGROUP)), Marshal.ReadInt32(group.DangerousGetHandle()));
        }

        [Fact]
        public void GroupMetricsHandsBackMetricsThatCarryTheirSize()
        {
            // LVGROUPMETRICS: twelve 32-bit fields.
            using (var metrics = Native.Win32.ListView_GetGroupMetrics(IntPtr.Zero))
                Assert.Equal(48, Marshal.ReadInt32(metrics.DangerousGetHandle()));
        }
    }

    // 010's month calendar helpers (System.Native.Win32); the user32 stand-in answers the message.
    public class MonthCalendarTests
    {
        [Fact]
        public void SizeRectToMinHandsBackTheRectangleTheControlLeft()
        {
            // The stand-in leaves the rectangle as it was sent.
            Assert.Equal(new Drawing.Rectangle(1, 2, 30, 40), Native.Win32.MonthCal_SizeRectToMin(IntPtr.Zero, new Drawing.Rectangle(1, 2, 30, 40)));
        }
    }

    // 008's async results: ShineEncoder's (System.Native.Audio) and LazyAsyncResult (System.Net).
    public class AsyncResultTests
    {
        // Holds the encode in its first step until the gate opens.
        private class GateStream : MemoryStream
        {
            public readonly ManualResetEvent Gate = new ManualResetEvent(false);
            public override long Length { get { Gate.WaitOne(); return base.Length; } }
        }

        [Fact]
        public void EncoderWaitHandleTakenBeforeTheEndStillWaits()
        {
            var input = new GateStream();
            var ar = Native.Audio.ShineEncoder.BeginEncode(input, 1f, new MemoryStream(), null, CancellationToken.None, null, null);
            // The wait handle is taken while the encode is still held, so before completion; it
            // must still be signalled once the encode finishes.
            var handle = ar.AsyncWaitHandle;
            input.Gate.Set();
            Assert.True(SpinWait.SpinUntil(() => ar.IsCompleted, 5000));
            Thread.Sleep(100);
            Assert.True(handle.WaitOne(5000));
            // The input stream is empty, and EndEncode must return a FormatException as its value.
            Assert.IsType<FormatException>(Native.Audio.ShineEncoder.EndEncode(ar));
        }

        [Fact]
        public void WaiterGetsTheResultAnotherThreadCompletesWith()
        {
            // Many results raise the chance that a waiter reads one just as the other thread
            // completes it. InternalWaitForCompletion must return the "done" result every time,
            // and each null counts as a miss.
            var results = new Net.LazyAsyncResult[200000];
            for (int i = 0; i < results.Length; i++)
                results[i] = new Net.LazyAsyncResult(null, null, null);
            var completer = new Thread(() => { foreach (var result in results) result.InvokeCallback(true, "done"); });
            completer.Start();
            int missed = 0;
            foreach (var result in results)
            {
                SpinWait.SpinUntil(() => result.IsCompleted);
                if (result.InternalWaitForCompletion() == null)
                    missed++;
            }
            completer.Join();
            Assert.Equal(0, missed);
        }
    }
}
