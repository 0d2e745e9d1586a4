/*
 * Checks that the handle a DeviceInfoElementContext hands out is still open after two collections
 * with finalizers run between them, while the context is kept alive to the end. Probe only exposes
 * the protected handle. The NoInlining helpers keep the set and handle out of the test method's
 * own frame, so only what the context holds can keep them alive.
 */
using System.Native.DeviceManagement;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

namespace System.Tests
{
    // 010's DeviceInfoElementContext (System.Native.DeviceManagement), on the setupapi stand-in.
    public class DeviceInfoElementContextTests
    {
        private class Probe : DeviceInfoElementContext
        {
            public Probe(IDeviceInfoSet deviceInfoSet) : base(deviceInfoSet) { }

            public SafeHandle Handle { get { return this.DeviceInfoSetHandle; } }
        }

        // A set whose handle is invalid, so the context creates its own set on first use.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Probe CreateContext()
        {
            var set = new DeviceInfoSet(new SafeDeviceInfoSetHandle(new IntPtr(-1)), new DeviceInfoSetFilter(Guid.Empty), DefaultDeviceInfoElementProvider.Default);
            return new Probe(set);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static SafeHandle GetHandle(Probe context)
        {
            return context.Handle;
        }

        [Fact]
        public void HandleHandedOutStaysOpenThroughACollection()
        {
            var context = CreateContext();
            var handle = GetHandle(context);
            // A valid handle shows the context replaced the invalid one of the set it was given.
            Assert.False(handle.IsInvalid);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(handle.IsClosed);
            GC.KeepAlive(context);
        }
    }
}
