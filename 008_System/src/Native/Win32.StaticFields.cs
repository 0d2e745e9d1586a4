/*
 * Holds static state and constants shared across the Win32 partial class. These include tests and
 * size selectors for MEMORY_BASIC_INFORMATION records, per-thread TLS bookkeeping, window and
 * registry key handle values, reflection handles to private fields of System.Drawing.Image, and
 * crypto objects wrapped in OnDemand.
 */
using System.Collections.Generic;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Each state test pairs with the size selector below it. All three selectors return
        /// RegionSize, so which state is measured depends only on the test used.
        /// </summary>
        private static bool IsCommit(MEMORY_BASIC_INFORMATION x) => x.State == MEM.COMMIT;

        private static long CommitRegionSize(MEMORY_BASIC_INFORMATION x) => x.RegionSize;

        private static bool IsReserve(MEMORY_BASIC_INFORMATION x) => x.State == MEM.RESERVE;

        private static long ReserveRegionSize(MEMORY_BASIC_INFORMATION x) => x.RegionSize;

        private static bool IsFree(MEMORY_BASIC_INFORMATION x) => x.State == MEM.FREE;

        private static long FreeRegionSize(MEMORY_BASIC_INFORMATION x) => x.RegionSize;

        // One map for each thread, as each thread has its own value in a TLS slot.
        private static System.Threading.ThreadLocal<IDictionary<uint, TlsEntry>> _TlsEntries = new System.Threading.ThreadLocal<IDictionary<uint, TlsEntry>>(() => new Dictionary<uint, TlsEntry>());

        private static int _WmUnSubclass = -1;

        /// <summary>
        /// Negative values sign-extend through IntPtr, so -1, -2 and -3 keep the same meaning in
        /// 32-bit and 64-bit processes.
        /// </summary>
        private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3); // requires Windows 2000 or later.
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private static readonly IntPtr HWND_TOP = new IntPtr(0);
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        internal static readonly IntPtr InvalidHandle = new IntPtr(-1);
        /// <summary>
        /// A TimeSpan of -1 ms is the value that .NET waits such as Thread.Sleep and
        /// WaitHandle.WaitOne treat as infinite.
        /// </summary>
        public static readonly TimeSpan INFINITE_TIMESPAN = TimeSpan.FromMilliseconds(-1);

        private static OnDemand<OS_VERSION> _OSVERSION = new OnDemand<OS_VERSION>(GetOS_VERSION);

        /// <summary>
        /// Type.GetField returns null when no such private field exists. These handles are then
        /// null and must be checked before GetValue is called on them.
        /// </summary>
        private static readonly System.Reflection.FieldInfo _ImageWidthField = typeof(Drawing.Image).GetField("m_cx",
            Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.GetField);

        private static readonly System.Reflection.FieldInfo _ImageHeightField = typeof(Drawing.Image).GetField("m_cy",
            Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.GetField);

        private static readonly System.Reflection.FieldInfo _ImageBitmapPtrField = typeof(Drawing.Image).GetField("m_how",
            Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.GetField);

        private static readonly System.Reflection.FieldInfo _ImageBitmapDataField = typeof(Drawing.Image).GetField("m_bmpdata",
            Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.GetField);

        // 24: PROV_RSA_AES
        private static OnDemand<Runtime.InteropServices.SafeHandle> _CryptDefaultRsaProvider = new OnDemand<Runtime.InteropServices.SafeHandle>(() =>
            CryptAcquireContext(
                new Security.Cryptography.CspParameters(24))
            );

        private static OnDemand<Security.Cryptography.RandomNumberGenerator> _CryptDefaultRandomNumberGenerator = new OnDemand<Security.Cryptography.RandomNumberGenerator>(() =>
                new Security.Cryptography.RNGCryptoServiceProvider()
            );

        private static IDictionary<PROV, string> DefaultMachineCryptProviders = new Dictionary<PROV, string>();

        /// <summary>
        /// unchecked turns each 32-bit value into a negative int, which IntPtr sign-extends on
        /// 64-bit, matching how Win32 defines its predefined root keys.
        /// </summary>
        internal static readonly IntPtr HKEY_CLASSES_ROOT_PTR = new IntPtr(unchecked((int)0x80000000));
        internal static readonly IntPtr HKEY_CURRENT_CONFIG_PTR = new IntPtr(unchecked((int)0x80000005));
        internal static readonly IntPtr HKEY_CURRENT_USER_PTR = new IntPtr(unchecked((int)0x80000001));
        internal static readonly IntPtr HKEY_DYN_DATA_PTR = new IntPtr(unchecked((int)0x80000006));
        internal static readonly IntPtr HKEY_LOCAL_MACHINE_PTR = new IntPtr(unchecked((int)0x80000002));
        internal static readonly IntPtr HKEY_PERFORMANCE_DATA_PTR = new IntPtr(unchecked((int)0x80000004));
        internal static readonly IntPtr HKEY_USERS_PTR = new IntPtr(unchecked((int)0x80000003));

        private static readonly Version _GestureMinimumRequiredVersion = new Version(5, 2, 21234);
    }
}
