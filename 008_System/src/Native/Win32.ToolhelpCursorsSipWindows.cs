/*
 * Wraps native Windows calls in managed methods. The calls cover Toolhelp snapshots of processes,
 * threads, modules and heaps, registry change notifications, flash card and project enumeration,
 * cursors, the Software Input Panel, and window creation and lookup. Toolhelp walks are layered
 * overloads: the outer ones pick flags and a process id and open a snapshot, the middle ones
 * allocate one size-initialised entry struct in unmanaged memory, and the innermost ones drive the
 * First/Next pair over that buffer and copy each entry out with MarshalIntPtr.ToStruct. Most
 * native results pass through MustEqual or MustNotEqual, and owned native handles come back
 * wrapped in SafeHandle subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace System.Native {
    //--------------------------------------------------------------------------

    //
    // Win32 P/Invoke.
    // http://www.pinvoke.net/search.aspx?search=kernel32&namespace=*
    //

    public static partial class Win32 {
        //
        // Gets the module entry32s.
        //
        internal static MODULEENTRY32[] GetModuleEntries(int processId) {
            // Eager counterpart of EnumerateModuleEntries(int): every entry is gathered into this
            // list before anything is returned, so the snapshot and entry buffer are both closed
            // by the time the caller sees the array.
            List<MODULEENTRY32> moduleEntries = new List<MODULEENTRY32>();
            // The snapshot lists modules of processId, and SNAPNOHEAPS is added so no heap
            // information is collected. The using block releases the snapshot handle even if
            // marshalling an entry throws.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(TH32CS.SNAPMODULE | TH32CS.SNAPNOHEAPS, processId)) {
                IntPtr hSnapshot = snapshot.DangerousGetHandle();
                MODULEENTRY32 moduleEntry = new MODULEENTRY32();
                // The Size field has to hold the struct's marshalled size before Module32First
                // sees the buffer, because the native walk reads it to know how much it may write.
                moduleEntry.Size = Marshal.SizeOf(typeof(MODULEENTRY32));

                //
                // Allocates native struct on HGlobal.
                //
                using (SafeHandle entry = Alloc<MODULEENTRY32>(moduleEntry)) {
                    // One unmanaged buffer serves the whole walk. Each Module32First or
                    // Module32Next call overwrites it in place.
                    IntPtr hEntry = entry.DangerousGetHandle();

                    //
                    // Loops through enumeration.
                    //
                    if (Module32First(hSnapshot, hEntry)) {
                        do {
                            // ToStruct copies the buffer's current contents into a new managed
                            // value, so later Next calls that overwrite the buffer do not change
                            // entries already in the list.
                            moduleEntries.Add(MarshalIntPtr.ToStruct<MODULEENTRY32>(hEntry));
                        } while (Module32Next(hSnapshot, hEntry));
                    }
                }
            }
            // When Module32First fails, for example on an empty snapshot, the loop never runs and
            // an empty array is returned.
            return moduleEntries.ToArray();
        }

        //
        // Gets the thread entry32s.
        //
        internal static THREADENTRY32[] GetThreadEntry32s(int processId) {
            // Same shape as GetModuleEntries, but it takes a thread snapshot. No entry is filtered
            // by owner process here, so the array holds whatever the snapshot reports.
            List<THREADENTRY32> threadEntries = new List<THREADENTRY32>();
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(TH32CS.SNAPTHREAD | TH32CS.SNAPNOHEAPS, processId)) {
                IntPtr hSnapshot = snapshot.DangerousGetHandle();
                THREADENTRY32 threadEntry = new THREADENTRY32();
                threadEntry.Size = Marshal.SizeOf(typeof(THREADENTRY32));

                //
                // Allocates native struct on HGlobal.
                //
                using (SafeHandle entry = Alloc<THREADENTRY32>(threadEntry)) {
                    IntPtr hEntry = entry.DangerousGetHandle();

                    //
                    // Loops through enumeration.
                    //
                    if (Thread32First(hSnapshot, hEntry)) {
                        do {
                            threadEntries.Add(MarshalIntPtr.ToStruct<THREADENTRY32>(hEntry));
                        } while (Thread32Next(hSnapshot, hEntry));
                    }
                }
            }
            return threadEntries.ToArray();
        }

        //
        // Enumerate ProcessEntry32s Iterator.
        //
        public static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries() {
            // Takes a process snapshot without heap data and lets the flags overload pass 0 as the
            // process id.
            return EnumerateProcessEntries(TH32CS.SNAPPROCESS | TH32CS.SNAPNOHEAPS);
        }

        //
        // Enumerate ProcessEntry32s Iterator.
        //
        internal static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries(TH32CS flags) {
            // Process id 0 is forwarded unchanged to CreateToolhelp32Snapshot.
            return EnumerateProcessEntries(flags, 0);
        }

        //
        // Enumerate ProcessEntry32s Iterator.
        //
        internal static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries(TH32CS flags, int processId) {
            // Because this is an iterator, the snapshot is opened only on the first MoveNext. It
            // is released when the enumeration reaches its end or when the enumerator is disposed,
            // for example when a foreach exits early.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(flags, processId)) {
                foreach (PROCESSENTRY32 processEntry in EnumerateProcessEntries(snapshot)) {
                    yield return processEntry;
                }
            }
        }

        //
        // Enumerate ProcessEntry32s Iterator.
        //
        internal static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries(SafeHandle snapshot) {
            // Size is set before Alloc copies the struct to unmanaged memory, so the native buffer
            // already carries its length when Process32First reads it.
            PROCESSENTRY32 processEntry = new PROCESSENTRY32();
            processEntry.Size = Marshal.SizeOf(typeof(PROCESSENTRY32));
            // The entry buffer lives exactly as long as this enumeration, inside the snapshot's
            // lifetime held by the caller.
            using (SafeHandle entry = Alloc<PROCESSENTRY32>(processEntry)) {
                foreach (PROCESSENTRY32 current in EnumerateProcessEntries(snapshot, entry)) {
                    yield return current;
                }
            }
        }

        /// <summary>
        /// Innermost walk. Both handles belong to the caller and are never disposed here, so they
        /// must stay open for the whole enumeration. The raw pointers taken from DangerousGetHandle
        /// are valid only while those SafeHandles are alive.
        /// </summary>
        internal static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries(SafeHandle snapshot, SafeHandle processEntry) {
            IntPtr hSnapshot = snapshot.DangerousGetHandle();
            IntPtr hEntry = processEntry.DangerousGetHandle();
            if (Process32First(hSnapshot, hEntry)) {
                do {
                    // Each yield is a fresh copy of the buffer. The next Process32Next call then
                    // overwrites that same buffer.
                    yield return MarshalIntPtr.ToStruct<PROCESSENTRY32>(hEntry);
                } while (Process32Next(hSnapshot, hEntry));
            }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        //

        //
        // Enumerate HeapList32s Iterator.
        //
        public static IEnumerable<HEAPLIST32> EnumerateHeapLists() {
            // Heap lists need heap data, so SNAPNOHEAPS is not included here, unlike the process,
            // module and thread walks.
            return EnumerateHeapLists(TH32CS.SNAPHEAPLIST);
        }

        //
        // Enumerate HeapList32s Iterator.
        //
        internal static IEnumerable<HEAPLIST32> EnumerateHeapLists(TH32CS flags) {
            // Process id 0 is forwarded to the snapshot call unchanged.
            return EnumerateHeapLists(flags, 0);
        }

        //
        // Enumerate HeapList32s Iterator.
        //
        internal static IEnumerable<HEAPLIST32> EnumerateHeapLists(TH32CS flags, int processId) {
            // The snapshot stays open for as long as the caller keeps enumerating, and closes on
            // completion or disposal of the enumerator.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(flags, processId)) {
                foreach (HEAPLIST32 heapList in EnumerateHeapLists(snapshot)) {
                    yield return heapList;
                }
            }
        }

        //
        // Enumerate HeapList32s Iterator.
        //
        internal static IEnumerable<HEAPLIST32> EnumerateHeapLists(SafeHandle snapshot) {
            // Size is initialised before Alloc for the same reason as the other entry types:
            // Heap32ListFirst reads it from the buffer.
            HEAPLIST32 heapList = new HEAPLIST32();
            heapList.Size = Marshal.SizeOf(typeof(HEAPLIST32));
            using (SafeHandle entry = Alloc<HEAPLIST32>(heapList)) {
                foreach (HEAPLIST32 current in EnumerateHeapLists(snapshot, entry)) {
                    yield return current;
                }
            }
        }

        internal static IEnumerable<HEAPLIST32> EnumerateHeapLists(SafeHandle snapshot, SafeHandle heapList) {
            IntPtr hSnapshot = snapshot.DangerousGetHandle();
            // The caller owns both handles. This method only reads their raw values and never
            // closes them.
            IntPtr hEntry = heapList.DangerousGetHandle();
            if (Heap32ListFirst(hSnapshot, hEntry)) {
                do {
                    yield return MarshalIntPtr.ToStruct<HEAPLIST32>(hEntry);
                } while (Heap32ListNext(hSnapshot, hEntry));
            }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        //

        //
        // Enumerate HeapEntry32s Iterator.
        //
        public static IEnumerable<HEAPENTRY32> EnumerateHeapEntries() {
            // Yields every block of every heap listed in a SNAPHEAPLIST snapshot of process 0.
            return EnumerateHeapEntries(TH32CS.SNAPHEAPLIST);
        }

        //
        // Enumerate HeapEntry32s Iterator.
        //
        internal static IEnumerable<HEAPENTRY32> EnumerateHeapEntries(TH32CS flags) {
            return EnumerateHeapEntries(flags, 0);
        }

        //
        // Enumerate HeapEntry32s Iterator.
        //
        internal static IEnumerable<HEAPENTRY32> EnumerateHeapEntries(TH32CS flags, int processId) {
            // One snapshot is shared by the outer heap-list walk and each inner heap-entry walk.
            // It must therefore outlive both loops, which the enclosing using guarantees.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(flags, processId)) {
                foreach (HEAPLIST32 heapList in EnumerateHeapLists(snapshot)) {
                    // A foreach iteration variable cannot be passed by ref in C#, so the heap list
                    // is copied into a local first.
                    HEAPLIST32 currentHeapList = heapList;
                    foreach (HEAPENTRY32 heapEntry in EnumerateHeapEntries(snapshot, ref currentHeapList)) {
                        yield return heapEntry;
                    }
                }
            }
        }

        //
        // Enumerate HeapEntry32s Iterator.
        //
        internal static IEnumerable<HEAPENTRY32> EnumerateHeapEntries(SafeHandle snapshot, ref HEAPLIST32 heapList) {
            // Only ProcessId and HeapId are read from the heap list, and they select which heap
            // the entry walk covers.
            return EnumerateHeapEntries(snapshot, heapList.ProcessId, heapList.HeapId);
        }

        //
        // Enumerate HeapEntry32s Iterator.
        //
        internal static IEnumerable<HEAPENTRY32> EnumerateHeapEntries(SafeHandle snapshot, int processId, int heapId) {
            // A new entry buffer is allocated for each heap, and it is freed once that heap's
            // entries have all been yielded or the enumerator is disposed.
            HEAPENTRY32 heapEntry = new HEAPENTRY32();
            heapEntry.Size = Marshal.SizeOf(typeof(HEAPENTRY32));
            using (SafeHandle entry = Alloc<HEAPENTRY32>(heapEntry)) {
                foreach (HEAPENTRY32 current in EnumerateHeapEntries(snapshot, processId, heapId, entry)) {
                    yield return current;
                }
            }
        }

        //
        // Enumerate HeapEntry32s Iterator.
        //
        internal static IEnumerable<HEAPENTRY32> EnumerateHeapEntries(SafeHandle snapshot, int processId, int heapId, SafeHandle heapEntry) {
            IntPtr hSnapshot = snapshot.DangerousGetHandle();
            IntPtr hEntry = heapEntry.DangerousGetHandle();
            // Heap32First starts a walk over the single heap named by processId and heapId.
            // Heap32Next then continues within it using only the snapshot and buffer.
            if (Heap32First(hSnapshot, hEntry, processId, heapId)) {
                do {
                    // Each block is copied out before the next Heap32Next call reuses the buffer.
                    yield return MarshalIntPtr.ToStruct<HEAPENTRY32>(hEntry);
                } while (Heap32Next(hSnapshot, hEntry));
            }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        //

        //
        // Enumerate ModuleEntry32s Iterator.
        //
        public static IEnumerable<MODULEENTRY32> EnumerateModuleEntries() {
            // Passes 0 as the process id, which the module snapshot receives unchanged.
            return EnumerateModuleEntries(0);
        }

        //
        // Enumerate ModuleEntry32s Iterator.
        //
        internal static IEnumerable<MODULEENTRY32> EnumerateModuleEntries(int processId) {
            // The module snapshot excludes heap data. It is opened lazily and closed when the
            // iteration ends or is disposed.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(TH32CS.SNAPMODULE | TH32CS.SNAPNOHEAPS, processId)) {
                foreach (MODULEENTRY32 moduleEntry in EnumerateModuleEntries(snapshot)) {
                    yield return moduleEntry;
                }
            }
        }

        //
        // Enumerate ModuleEntry32s Iterator.
        //
        internal static IEnumerable<MODULEENTRY32> EnumerateModuleEntries(SafeHandle snapshot) {
            MODULEENTRY32 moduleEntry = new MODULEENTRY32();
            // The marshalled size goes into the struct before it is copied to unmanaged memory, so
            // Module32First can validate it.
            moduleEntry.Size = Marshal.SizeOf(typeof(MODULEENTRY32));
            using (SafeHandle entry = Alloc<MODULEENTRY32>(moduleEntry)) {
                foreach (MODULEENTRY32 current in EnumerateModuleEntries(snapshot, entry)) {
                    yield return current;
                }
            }
        }

        /// <summary>
        /// Walks an already open module snapshot with a caller-supplied buffer, and closes neither
        /// of them.
        /// </summary>
        internal static IEnumerable<MODULEENTRY32> EnumerateModuleEntries(SafeHandle snapshot, SafeHandle moduleEntry) {
            IntPtr hSnapshot = snapshot.DangerousGetHandle();
            IntPtr hEntry = moduleEntry.DangerousGetHandle();
            if (Module32First(hSnapshot, hEntry)) {
                do {
                    yield return MarshalIntPtr.ToStruct<MODULEENTRY32>(hEntry);
                } while (Module32Next(hSnapshot, hEntry));
            }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        //

        //
        // Enumerate ThreadEntry32s Iterator.
        //
        public static IEnumerable<THREADENTRY32> EnumerateThreadEntries() {
            // Uses the current process id as the snapshot argument. The entries yielded are not
            // filtered by owner process in this chain.
            return EnumerateThreadEntries(GetCurrentProcessId());
        }

        //
        // Enumerate ThreadEntry32s Iterator.
        //
        internal static IEnumerable<THREADENTRY32> EnumerateThreadEntries(int processId) {
            // Lazy thread snapshot without heap data, released when enumeration completes or the
            // enumerator is disposed.
            using (SafeHandle snapshot = CreateToolhelp32Snapshot(TH32CS.SNAPTHREAD | TH32CS.SNAPNOHEAPS, processId)) {
                foreach (THREADENTRY32 threadEntry in EnumerateThreadEntries(snapshot)) {
                    yield return threadEntry;
                }
            }
        }

        //
        // Enumerate ThreadEntry32s Iterator.
        //
        internal static IEnumerable<THREADENTRY32> EnumerateThreadEntries(SafeHandle snapshot) {
            THREADENTRY32 threadEntry = new THREADENTRY32();
            // Size is set before allocation so Thread32First can read the struct length from the
            // buffer.
            threadEntry.Size = Marshal.SizeOf(typeof(THREADENTRY32));
            using (SafeHandle entry = Alloc<THREADENTRY32>(threadEntry)) {
                foreach (THREADENTRY32 current in EnumerateThreadEntries(snapshot, entry)) {
                    yield return current;
                }
            }
        }

        //
        // Enumerate ThreadEntry32s Iterator.
        //
        internal static IEnumerable<THREADENTRY32> EnumerateThreadEntries(SafeHandle snapshot, SafeHandle theadEntry) {
            // Both handles are owned by the caller. Each yielded entry is a copy taken before
            // Thread32Next overwrites the shared buffer.
            IntPtr hSnapshot = snapshot.DangerousGetHandle();
            IntPtr hEntry = theadEntry.DangerousGetHandle();
            if (Thread32First(hSnapshot, hEntry)) {
                do {
                    yield return MarshalIntPtr.ToStruct<THREADENTRY32>(hEntry);
                } while (Thread32Next(hSnapshot, hEntry));
            }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        // http://stackoverflow.com/questions/471408/how-can-i-use-pinvoke-to-call-regopenkeyex-to-return-a-set-of-subkeys
        //

        //
        // Returns the symbolic name for a HKEY.
        // http://www.pinvoke.net/default.aspx/Structures.CE_REGISTRY_INFO
        //
        internal static CE_REGISTRY_INFO RegGetInfo(SafeHandle hKey) {
            // Size is filled in before the call because the native function reads it from the
            // structure passed by ref.
            CE_REGISTRY_INFO info = new CE_REGISTRY_INFO();
            info.Size = Marshal.SizeOf(typeof(CE_REGISTRY_INFO));
            // The native status must equal ERROR.SUCCESS. The structure is filled in place and
            // returned by value.
            MustEqual(CeRegGetInfo(hKey.DangerousGetHandle(), ref info), ERROR.SUCCESS);
            return info;
        }

        //
        // Registry Notification
        //
        internal static bool RegistryCloseNotification(IntPtr hNotify) {
            // Reports success only when the native call returns 0, and reports every other value
            // as false.
            return RegistryCloseNotification_(hNotify) == 0;
        }

        //
        // Registry Notification
        //
        internal static void RegistryNotifyApp(string keyPath, string valueName, string name, string app, string className, string window, uint msg, RegistryNotfiyAppFlags flags, SafeHandle condition) {
            // The path is split at its last backslash: "Root\Sub\Leaf" gives parent "Root\Sub" and
            // sub key "Leaf". keyPath must contain a backslash, since an index of -1 makes
            // Substring(0, -1) throw ArgumentOutOfRangeException.
            int index = keyPath.LastIndexOf("\\");
            string parentKeyPath = keyPath.Substring(0, index);
            string subKey = keyPath.Substring(index + 1);
            // The parent key is opened only for the registration call and disposed right after it.
            // The native call receives the parent handle plus the leaf name.
            using (SafeHandle hKey = RegOpenKeyEx(parentKeyPath, default(REGSAM))) {
                // The condition handle is turned into a raw value by GetHandleOrZero, and the
                // native result must be 0.
                MustEqual(RegistryNotifyApp(hKey.DangerousGetHandle(), subKey, valueName, name, app, className, window, msg, flags, GetHandleOrZero(condition)), 0);
            }
        }

        //
        // Registry Notification Window
        //
        internal static bool RegistryStopNotification(string name) {
            // True only when the native stop call returns 0.
            return RegistryStopNotification_(name) == 0;
        }

        //
        // Registry Notification Window
        //
        internal static SafeHandle RegistryNotifyWindow(string keyPath, string valueName, IntPtr hWnd, uint msg, int userData, SafeHandle condition) {
            // Unlike RegistryNotifyApp, the split here is at the first backslash: "Root\Sub\Leaf"
            // gives root "Root" and sub key "Sub\Leaf". A path with no backslash makes
            // Substring(0, -1) throw.
            int index = keyPath.IndexOf("\\");
            string rootKeyName = keyPath.Substring(0, index);
            string subKey = keyPath.Substring(index + 1);
            IntPtr hNotify = IntPtr.Zero;
            // The root name is resolved to a key handle by RegGetSystemKey, and that handle is
            // disposed once registration returns.
            using (SafeHandle hRootKey = RegGetSystemKey(rootKeyName)) {
                // hNotify is filled by ref on success, and the native result must be 0.
                MustEqual(RegistryNotifyWindow(hRootKey.DangerousGetHandle(), subKey, valueName, hWnd, msg, userData, GetHandleOrZero(condition), ref hNotify), 0);
            }
            // The notification handle is wrapped with ownsHandle true, so disposing the returned
            // SafeHandle releases the registration through that wrapper's release logic.
            return new SafeRegistryWindowNotificationHandle(hNotify, true);
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        // http://msdn.microsoft.com/en-us/library/aa908984.aspx
        //

        //
        // Queries the system for a list of all items in the \FlashCard folder.
        //
        public static IEnumerable<WIN32_FIND_DATA> EnumFlashCards() {
            // The first item comes from FindFirstFlashCard before the loop and is yielded before
            // any FindNextFlashCard call. Each later item is yielded only while the next call
            // returns true.
            WIN32_FIND_DATA findData;
            // The find handle stays open until the iteration finishes or the enumerator is
            // disposed.
            using (SafeHandle hFind = FindFirstFlashCard(out findData)) {
                yield return findData;
                while (FindNextFlashCard(hFind, out findData)) {
                    yield return findData;
                }
            }
        }

        //
        // Queries the system for a list of all items in the \FlashCard folder.
        // Remarks:
        //   This call provides a wrapper for _FindFirstFlashCard.
        //
        public static SafeHandle FindFirstFlashCard(out WIN32_FIND_DATA findData) {
            // The out parameter is assigned before the native call because the call takes it by
            // ref.
            findData = new WIN32_FIND_DATA();
            // An invalid handle value means no item was found, and MustNotEqual turns that into an
            // exception instead of an empty result.
            IntPtr hFind = MustNotEqual(_FindFirstFlashCard(ref findData), new IntPtr(-1));
            // ownsHandle true lets the SafeFindHandle close the search when disposed.
            return new SafeFindHandle(hFind, true);
        }

        //
        // Continues a Windows CE directory search.
        //
        public static bool FindNextFlashCard(SafeHandle hFind, out WIN32_FIND_DATA findData) {
            // A null or invalid handle is rejected before any native call, so the raw handle
            // passed on is always a live value from a SafeHandle.
            if (hFind == null) throw new ArgumentNullException("hFind");
            if (hFind.IsInvalid) throw new ArgumentException("Handle is invalid", "hFind");
            findData = new WIN32_FIND_DATA();
            // The raw overload fills findData by ref and reports whether another item was found.
            return FindNextFlashCard(hFind.DangerousGetHandle(), ref findData);
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        // http://www.pinvoke.net/default.aspx/coredll.EnumProjectsEx
        //

        //
        // Enumerates items in a specified folder.
        //
        public static IEnumerable<object> EnumProjectsEx(PRJ_ENUM flags) {
            // OID 0 is passed together with the caller's flags.
            return EnumProjectsEx(0u, flags);
        }

        //
        // Enumerates the items in the \FlashCard folder.
        //
        public static IEnumerable<object> EnumFlashCardProjectsEx(uint oid) {
            // Restricts the enumeration to flash storage with the given OID.
            return EnumProjectsEx(oid, PRJ_ENUM.FLASH);
        }

        //
        // Enumerates the items in the \FlashCard folder.
        //
        public static IEnumerable<object> EnumFlashCardProjectsEx(ref WIN32_FIND_DATA findData) {
            // Uses the OID stored in a find-data record, such as one yielded by EnumFlashCards, to
            // enumerate that card's items.
            return EnumProjectsEx(findData.OId, PRJ_ENUM.FLASH);
        }

        private static IEnumerable<object> EnumProjectsEx(uint oidFlash, PRJ_ENUM flags) {
            List<object> retVal = new List<object>();
            // The callback appends every item it receives and returns 1 for each one.
            EnumProjectsExCallback callback = delegate(ref PAstruct pa, IntPtr lParam) {
                retVal.Add(pa);
                return 1;
            };
            // The list is complete when the native call returns. The returned sequence is
            // therefore already materialised, not lazy.
            int result = EnumProjectsEx(callback, oidFlash, flags, IntPtr.Zero);
            return retVal;
        }

        //
        // Callback function for _EnumProjectsEx.
        //
        private static int EnumProjectsCallback(ref PAstruct pa, IntPtr lParam) {
            // Returns 1 regardless of the item and keeps no state.
            return 1;
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke.
        //

        public static string GetComputerName() {
            // Reads the "Name" value under HKLM\Ident. The key is closed by the using block.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Ident")) {
                // A missing key becomes an InvalidOperationException with the path in the message.
                if (key == null) throw new InvalidOperationException("Unable to get registry key 'HKLM\\Ident'");
                // A missing "Name" value yields null. A non-string value makes the cast throw
                // InvalidCastException.
                return (string)key.GetValue("Name");
            }
        }

        public static string GetSystemModel() {
            string oemInfo;
            // The bool from TryGetOemInfo must be true. The OEM string then becomes the model
            // name.
            MustEqual(Win32.SystemParameters.TryGetOemInfo(out oemInfo), true);
            return oemInfo;
        }

        //--------------------------------------------------------------------------

        //
        // Win32 API Win32
        // http://www.pinvoke.net/default.aspx/coredll.CreateCursor
        //

        public static void ClipCursor(Rectangle rectangle) {
            // The Rectangle is converted to the native RECT before the native ClipCursor call,
            // which takes it by ref.
            RECT rect = (RECT)rectangle;
            MustEqual(ClipCursor(ref rect), true);
        }

        public static SafeHandle CreateCursor(IntPtr hInstance, int xHotspot, int yHotspot, SafeHandle hSourceBitmap, Color transparentColor) {
            SafeHandle hAndMaskBitmap, hXorMaskBitmap;
            // The source bitmap's size decides the size of both mask bitmaps and the range of the
            // pixel loops.
            Size size = GetBitmapSize(hSourceBitmap);
            // Transparent pixels are matched by exact COLORREF equality after converting the Color
            // once here.
            CreateCursorMaskBitmaps(hSourceBitmap, size, (COLORREF)transparentColor, out hAndMaskBitmap, out hXorMaskBitmap);
            // The native CreateCursor takes raw mask bits, not bitmaps, so the cursor is made from
            // the two mask bitmaps by CreateIconIndirect. The mask handles stay referenced by the
            // caller's locals while it reads them.
            ICONINFO iconInfo = new ICONINFO { fIcon = false, xHotspot = xHotspot, yHotspot = yHotspot, hbmMask = hAndMaskBitmap.DangerousGetHandle(), hBitmapColor = hXorMaskBitmap.DangerousGetHandle() };
            // The native result must be non-zero, and the cursor handle is then wrapped with
            // ownsHandle true.
            IntPtr hCursor = MustNotEqual(CreateIconIndirect(ref iconInfo), IntPtr.Zero);
            return new SafeCursorHandle(hCursor, true);
        }

        /// <summary>
        /// This builds the two monochrome-style masks that the cursor combines per pixel. AND
        /// white with XOR black leaves the screen unchanged (transparent). AND black with XOR
        /// colour paints that colour.
        /// </summary>
        private static void CreateCursorMaskBitmaps(SafeHandle hBitmap, Size size, COLORREF transparentColor, out SafeHandle hAndMaskBitmap, out SafeHandle hXorMaskBitmap) {
            // All three memory DCs are created compatible with this DC, and the mask bitmaps share
            // its format.
            using (SafeHandle hDC = GetDC()) {
                hAndMaskBitmap = CreateCompatibleBitmap(hDC, size.Width, size.Height);
                hXorMaskBitmap = CreateCompatibleBitmap(hDC, size.Width, size.Height);
                using (SafeHandle hMainDC = CreateCompatibleDC(hDC)) {
                    // The source bitmap is selected into its own DC so GetPixel can read it. The
                    // previous selection is kept so it can be put back.
                    using (SafeHandle hOldMainBitmap = SelectObject(hMainDC, hBitmap)) {
                        using (SafeHandle hAndMaskDC = CreateCompatibleDC(hDC)) {
                            using (SafeHandle hOldAndMaskBitmap = SelectObject(hAndMaskDC, hAndMaskBitmap)) {
                                using (SafeHandle hXorMaskDC = CreateCompatibleDC(hDC)) {
                                    using (SafeHandle hOldXorMaskBitmap = SelectObject(hXorMaskDC, hXorMaskBitmap)) {
                                        IntPtr hMain = hMainDC.DangerousGetHandle();
                                        IntPtr hAndMask = hAndMaskDC.DangerousGetHandle();
                                        IntPtr hXorMask = hXorMaskDC.DangerousGetHandle();
                                        COLORREF white = RGB(255, 255, 255);
                                        COLORREF black = RGB(0, 0, 0);
                                        // Visits every pixel column by column. A 32 by 32 source
                                        // gives 1024 GetPixel calls and 2048 SetPixel calls.
                                        for (int x = 0; x < size.Width; x++) {
                                            for (int y = 0; y < size.Height; y++) {
                                                COLORREF pixel = GetPixel(hMain, x, y);
                                                // Example: if the transparent colour is magenta, a
                                                // magenta pixel gets AND white and XOR black, while
                                                // a red pixel gets AND black and XOR red.
                                                if (pixel == transparentColor) {
                                                    SetPixel(hAndMask, x, y, white);
                                                    SetPixel(hXorMask, x, y, black);
                                                }
                                                else {
                                                    SetPixel(hAndMask, x, y, black);
                                                    SetPixel(hXorMask, x, y, pixel);
                                                }
                                            }
                                        }
                                        // Selecting the original bitmap back releases the XOR mask
                                        // from its DC, so the mask is free to be handed to
                                        // CreateIconIndirect later. The AND mask and the source
                                        // bitmap are restored the same way below.
                                        SelectObject(hXorMaskDC, hOldXorMaskBitmap);
                                    }
                                }
                                SelectObject(hAndMaskDC, hOldAndMaskBitmap);
                            }
                        }
                        SelectObject(hMainDC, hOldMainBitmap);
                    }
                }
            }
        }

        //
        // Gets the current cursor.
        //
        public static IntPtr GetCursor() {
            // A zero handle, meaning no cursor is set, is passed to MustNotEqual instead of being
            // returned.
            return MustNotEqual(GetCursor_(), IntPtr.Zero);
        }

        //
        // Retrieves the cursor's position, in screen coordinates.
        //
        public static Point GetCursorPos() {
            POINT point;
            // The native call must return true before the POINT is converted to a Point.
            MustEqual(GetCursorPos(out point), true);
            return (Point)point;
        }

        //
        // Loads the specified cursor resource from the executable (.EXE) file associated with an application instance.
        //
        public static IntPtr LoadCursor(IntPtr hInstance, IDC cursorId) {
            // The enum value is turned into an integer resource id carried in an IntPtr. The
            // returned handle is not checked for zero.
            return LoadCursor_(hInstance, new IntPtr((int)cursorId));
        }

        //
        // Loads the specified cursor resource from the executable (.EXE) file associated with an application instance.
        //
        public static IntPtr LoadCursor(IntPtr hInstance, string cursorName) {
            // Loads by resource name. The result is returned unchecked, so a zero handle reaches
            // the caller.
            return LoadCursor_(hInstance, cursorName);
        }

        //
        // Moves the cursor to the specified screen coordinates.
        //
        public static void SetCursorPos(Point value) {
            // Moves the cursor to value.X and value.Y in screen coordinates, and requires a true
            // result.
            MustEqual(SetCursorPos(value.X, value.Y), true);
        }

        //
        // Displays or hides the cursor.
        //
        public static void ShowCursor(bool show) {
            // The native call returns the new display counter. A hide that takes it below zero is
            // normal, so the counter is not treated as a failure.
            ShowCursor_(show);
        }

        internal static BLUETOOTH_RADIO_INFO BluetoothPrimaryRadio {
            // No caching: every read of the property calls BluetoothGetRadioInfo again.
            get { return BluetoothGetRadioInfo(); }
        }

        //--------------------------------------------------------------------------

        //
        // Win32 P/Invoke for 7 or better.
        //

        //
        // Gets the state of the SIP.
        //
        internal static SIP_STATUS SipGetStatus() {
            // Returns the native status value unchanged.
            return SipStatus();
        }

        //
        // The API SipEnumIM has been documented publicly on MSDN.
        // http://msdn.microsoft.com/en-us/library/ms879639.aspx
        //
        internal static IMENUMINFO[] SipEnumIM() {
            List<IMENUMINFO> retVal = new List<IMENUMINFO>();
            // Each input method reported by the native enumeration is copied into the list, and
            // the callback returns 1 for every entry. The native return value must differ from -1.
            MustNotEqual(SipEnumIM(new SipEnumIMProc(delegate(ref IMENUMINFO imEnumInfo) {
                retVal.Add(imEnumInfo);
                return 1;
            })), -1);
            return retVal.ToArray();
        }

        //
        // Gets the name of a Software Input Panel (SIP) input method (IM) by its class identifier (CLSID).
        //
        internal static string SipGetIMName(Guid clsId) {
            // Enumerates all input methods on every call and returns the Name of the first with a
            // matching CLSID. A null Name becomes an empty string.
            return SipEnumIM().FirstOrDefault(imEnumInfo => imEnumInfo.ClsId == clsId).Name ?? string.Empty;
        }

        //
        // Retrieves the class identifier (CLSID) of the current IM.
        //
        internal static Guid SipGetCurrentIM() {
            Guid clsId;
            // The native call must return true before the CLSID filled through out is returned.
            MustEqual(SipGetCurrentIM(out clsId), true);
            return clsId;
        }

        //
        // Retrieves information about a Software Input Panel (SIP) in an SIPINFO structure.
        //
        internal static SIPINFO SipGetInfo() {
            SIPINFO sipInfo = new SIPINFO();
            // Size has to be set before the native call, which reads it from the structure passed
            // by ref.
            sipInfo.Size = Marshal.SizeOf(typeof(SIPINFO));
            MustEqual(SipGetInfo(ref sipInfo), true);
            return sipInfo;
        }

        //
        // Registers a window to be notified of changes in the Software Input Panel (SIP).
        //
        internal static void SipRegisterNotification(IntPtr hWnd) {
            // Adds CAPTION and SYSMENU to the window style before registering. Example: if both
            // bits are already set, newStyle equals style and SetWindowStyle is not called.
            WS style = GetWindowStyle(hWnd);
            WS newStyle = style | WS.CAPTION | WS.SYSMENU;
            if (style != newStyle) {
                SetWindowStyle(hWnd, newStyle);
            }
            // Registration must succeed. The style change above is not undone if it fails.
            MustEqual(SipRegisterNotification_(hWnd), true);
        }

        //
        // Registers a window to be notified of changes in the Software Input Panel (SIP).
        //
        internal static bool SipTryRegisterNotification(IntPtr hWnd) {
            // Same style change as SipRegisterNotification, but failure is reported as false. The
            // window keeps the added style bits either way.
            WS style = GetWindowStyle(hWnd);
            WS newStyle = style | WS.CAPTION | WS.SYSMENU;
            if (style != newStyle) {
                SetWindowStyle(hWnd, newStyle);
            }
            return SipRegisterNotification_(hWnd);
        }

        //
        // Registers a callback to be notified of changes in the Software Input Panel (SIP).
        //
        internal static void SipRegisterNotification(WndProc func) {
            // The native side keeps only a function pointer to func, so the caller must keep the
            // delegate referenced for as long as notifications can arrive.
            MustEqual(SipRegisterNotification_(func), true);
        }

        //
        // Sets the bounds for the global SIP notifications. Windows CE only.
        //
        internal static void SipSetDefaultRect(Rectangle bounds) {
            // Converts the bounds to RECT and passes it by ref, and requires a true result.
            RECT rect = (RECT)bounds;
            MustEqual(SipSetDefaultRect(ref rect), true);
        }

        //
        // Sets the state of the SIP.
        //
        internal static void SipSetInfo(ref SIPINFO sipInfo) {
            // The caller's SIPINFO is passed by ref to the native setter, whose result must be
            // true.
            MustEqual(SipSetInfo_(ref sipInfo), true);
        }

        //
        // Selects the Software Input Panel (SIP) input method (IM) by its class identifier (CLSID).
        //
        internal static void SipSetCurrentIM(Guid clsId) {
            // clsId is a local copy, so passing it by ref never changes the caller's Guid.
            MustEqual(SipSetCurrentIM_(ref clsId), true);
        }

        //
        // Displays the Software Input Panel (SIP) above the taskbar.
        //
        internal static void SipShowIM() {
            // Shows and hides share the same native call, distinguished only by the bool argument.
            MustEqual(SipShowIM(true), true);
        }

        //
        // Hides the Software Input Panel (SIP).
        //
        internal static void SipHideIM() {
            // Passes false to the same call SipShowIM uses to show the panel, and requires a true
            // result.
            MustEqual(SipShowIM(false), true);
        }

        //--------------------------------------------------------------------------

        //
        // Win32 PInvoke Search:
        // http://www.pinvoke.net/search.aspx?search=user32&namespace=*
        //

        private static IntPtr GetTopWindow_(IntPtr hWnd) {
            // The first child of hWnd is the top of its Z order. A zero handle gives the first
            // top-level window, taken as the child of the null window.
            return GetWindow_(hWnd, GW.CHILD);
        }

        public static Rectangle AdjustWindowRectEx(Rectangle bounds, WS style, bool hasMenu, WS_EX exStyle) {
            // The client-area rectangle is expanded in place by the native call to the window
            // rectangle needed for the given styles and menu flag.
            RECT rect = (RECT)bounds;
            MustEqual(AdjustWindowRectEx(ref rect, style, hasMenu, exStyle), true);
            return (Rectangle)rect;
        }

        public static void BringWindowToTop(IntPtr hWnd) {
            // Requires a true result from the native call.
            MustEqual(BringWindowToTop_(hWnd), true);
        }

        /// <summary>
        /// The class atom is read from the SafeHandle's raw value. The cast to ushort keeps only
        /// the low 16 bits when unchecked.
        /// </summary>
        internal static SafeHandle CreateMessageWindowEx(SafeHandle classAtom, string windowName) {
            if (classAtom == null) throw new ArgumentNullException("classAtom");
            IntPtr hWndParent = IntPtr.Zero;
            // Creates a top-level OVERLAPPED window with empty bounds and no parent, menu,
            // instance or creation parameter.
            return CreateWindowEx(WS_EX.LEFT, (ushort)classAtom.DangerousGetHandle().ToInt32(), windowName, WS.OVERLAPPED, Rectangle.Empty, hWndParent, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        internal static SafeHandle CreateMessageWindowEx(string className, string windowName) {
            // Same window shape as the atom overload, but with the class named by string.
            if (className == null) throw new ArgumentNullException("className");
            IntPtr hWndParent = IntPtr.Zero;
            return CreateWindowEx(WS_EX.LEFT, className, windowName, WS.OVERLAPPED, Rectangle.Empty, hWndParent, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, string className, string windowName, WS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            // The native handle must be non-zero, and it is then wrapped with ownsHandle true so
            // disposal destroys the window through SafeWindowHandle.
            IntPtr hWnd = MustNotEqual(CreateWindowEx(exStyle, className, windowName, style, bounds.X, bounds.Y, bounds.Width, bounds.Height, hWndParent, hMenu, hInstance, hParam), IntPtr.Zero);
            return new SafeWindowHandle(hWnd, true);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, string className, string windowName, CS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            // The CS value is reinterpreted numerically as WS and forwarded. No bit mapping
            // between the two enums is done.
            return CreateWindowEx(exStyle, className, windowName, (WS)style, bounds, hWndParent, hMenu, hInstance, hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, ushort classAtom, string windowName, WS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            // The atom goes through MAKEDWORD(classAtom, 0) into the native overload that takes
            // the class as a number rather than a string.
            IntPtr hWnd = MustNotEqual(CreateWindowEx(exStyle, MAKEDWORD(classAtom, 0), windowName, style, bounds.X, bounds.Y, bounds.Width, bounds.Height, hWndParent, hMenu, hInstance, hParam), IntPtr.Zero);
            return new SafeWindowHandle(hWnd, true);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, ushort classAtom, string windowName, CS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            // Like the string overload, the CS style is cast directly to WS.
            return CreateWindowEx(exStyle, classAtom, windowName, (WS)style, bounds, hWndParent, hMenu, hInstance, hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, SafeHandle classAtom, string windowName, WS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            if (classAtom == null) throw new ArgumentNullException("classAtom");
            // Extracts the atom from the handle's raw value and delegates to the ushort overload.
            return CreateWindowEx(exStyle, (ushort)classAtom.DangerousGetHandle().ToInt32(), windowName, style, bounds, hWndParent, hMenu, hInstance, hParam);
        }

        internal static SafeHandle CreateWindowEx(WS_EX exStyle, SafeHandle classAtom, string windowName, CS style, Rectangle bounds, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr hParam) {
            // Casts the CS style to WS and forwards to the SafeHandle-atom overload.
            return CreateWindowEx(exStyle, classAtom, windowName, (WS)style, bounds, hWndParent, hMenu, hInstance, hParam);
        }

        internal static SafeHandle CreateWindowEx(CreateParams createParams) {
            if (createParams == null) throw new ArgumentNullException("createParams");
            // Only the class name is required. Caption, Parent and Param may be left as they are.
            if (createParams.ClassName == null) throw new ArgumentException("Class name not specified", "createParams");
            // hParam is disposed as soon as CreateWindowEx returns, so the creation parameter is
            // only usable during the creation call itself.
            using (SafeHandle hParam = GetParam(createParams.Param)) {
                // Menu and instance are always zero here. ExStyle and Style are cast from int to
                // the native enums without checks.
                return CreateWindowEx((WS_EX)createParams.ExStyle, createParams.ClassName, createParams.Caption, (WS)createParams.Style, new Rectangle(createParams.X, createParams.Y, createParams.Width, createParams.Height), createParams.Parent, IntPtr.Zero, IntPtr.Zero, hParam.DangerousGetHandle());
            }
        }

        public static void EnableWindow(IntPtr hWnd, bool enable) {
            MustEqual(EnableWindow_(hWnd, enable), true);
        }

        //
        // Window Search Iterator.
        //
        public static IEnumerable<IntPtr> EnumerateWindows() {
            // All iteration logic lives in WindowIterator, and nothing is enumerated until the
            // caller starts iterating.
            return new WindowIterator();
        }

        private static IntPtr[] EnumWindows(Func<IntPtr, bool> hWndPredicate) {
            if (hWndPredicate == null) throw new ArgumentNullException("hWndPredicate");
            List<IntPtr> retVal = new List<IntPtr>();
            // The callback always returns true, so every window the native enumeration reports is
            // offered to the predicate. The native result must be true.
            MustEqual(EnumWindows(new EnumWindowsProc(delegate(IntPtr hWnd, IntPtr lParam) {
                if (hWndPredicate(hWnd)) {
                    retVal.Add(hWnd);
                }
                return true;
            }), IntPtr.Zero), true);
            return retVal.ToArray();
        }

        public static IntPtr FindWindow(string className, string windowName) {
            // windowName may not be null, while className may be. The returned handle must be
            // non-zero.
            if (windowName == null) throw new ArgumentNullException("windowName");
            return MustNotEqual(FindWindow_(className, windowName), IntPtr.Zero);
        }

        public static bool TryFindWindow(string className, string windowName, out IntPtr result) {
            if (windowName == null) throw new ArgumentNullException("windowName");
            // When both names are null or empty, no native search happens and result is zero.
            // Example: className null with windowName "" returns false at once.
            result = !(string.IsNullOrEmpty(className) && string.IsNullOrEmpty(windowName)) ? FindWindow_(className, windowName) : IntPtr.Zero;
            return result != IntPtr.Zero;
        }

        public static IntPtr GetActiveWindow() {
            // A zero handle, meaning no active window for this thread, goes through MustNotEqual.
            return MustNotEqual(GetActiveWindow_(), IntPtr.Zero);
        }

        public static Rectangle GetClientRect(IntPtr hWnd) {
            RECT rect;
            // The native call must succeed. The client rectangle it fills starts at 0,0 with the
            // client width and height.
            MustEqual(GetClientRect(hWnd, out rect), true);
            return (Rectangle)rect;
        }

        //
        // Enumerates the descendant windows of hWnd.
        //
        public static IEnumerable<IntPtr> GetDescendantWindows(IntPtr hWnd) {
            IntPtr hChild;
            // Depth-first, parent before children. For parent P with children A and B, where A has
            // a child A1, the order is A, A1, B.
            if (TryGetWindow(hWnd, GW.CHILD, out hChild)) {
                do {
                    yield return hChild;
                    // Recursion descends fully into each child before its next sibling is fetched,
                    // so deep window trees give a nested iterator per level.
                    foreach (IntPtr hDescendant in GetDescendantWindows(hChild)) {
                        yield return hDescendant;
                    }
                } while (TryGetWindow(hChild, GW.HWNDNEXT, out hChild));
            }
        }

        //
        // Returns GetDesktopWindow.
        //
        public static IntPtr GetDesktopWindow() {
            // The desktop handle must be non-zero.
            return MustNotEqual(GetDesktopWindow_(), IntPtr.Zero);
        }

        //
        // http://msdn.microsoft.com/en-us/library/windows/desktop/ms633505(v=vs.85).aspx
        //   Gets the foreground window.
        //
        public static IntPtr GetForegroundWindow() {
            // A zero foreground window, which can occur while focus changes, goes through
            // MustNotEqual.
            return MustNotEqual(GetForegroundWindow_(), IntPtr.Zero);
        }

        //
        // http://msdn.microsoft.com/en-us/library/windows/desktop/ms633534(v=vs.85).aspx
        //   Gets the main window.
        // http://msdn.microsoft.com/en-nz/windowsmobile/bb415811.aspx
        //   Gets the main window.
        //
        public static IntPtr GetMainWindowHandle() {
            IntPtr hWnd;
            // Turns the Try variant's false into an InvalidOperationException.
            if (!TryGetMainWindowHandle(out hWnd)) throw new InvalidOperationException("Unable to locate main window handle");
            return hWnd;
        }

        public static IntPtr GetParent(IntPtr hWnd) {
            // Returns the native result as is, including zero for no parent.
            return GetParent_(hWnd);
        }

        public static Color GetSysColor(COLOR color) {
            // The native colour value is converted to a managed Color.
            return (Color)GetSysColor_(color);
        }

        public static IntPtr GetTopWindow(IntPtr parent) {
            return GetTopWindow_(parent);
        }

        //
        // Gets information about a specified window.
        //
        public static IntPtr GetWindow(IntPtr hWnd, GW cmd) {
            // Throwing counterpart of TryGetWindow: a zero result goes through MustNotEqual.
            return MustNotEqual(GetWindow_(hWnd, cmd), IntPtr.Zero);
        }

        //
        // Gets information about a specified window.
        //
        public static bool TryGetWindow(IntPtr hWnd, GW cmd, out IntPtr result) {
            // Zero means no window for that relation, for example no child or no next sibling.
            result = GetWindow_(hWnd, cmd);
            return result != IntPtr.Zero;
        }

        public static IntPtr GetWindowFromThreadId(int threadId) {
            IntPtr hWnd;
            // A failed lookup becomes an InvalidOperationException that names the thread id,
            // formatted with the invariant culture.
            if (!TryGetWindowFromThreadId(threadId, out hWnd)) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate window handle for thread id '{0}'", threadId));
            }
            return hWnd;
        }

        //
        // Retrieves the identifier of the process that created the specified window.
        //
        public static int GetWindowProcessId(IntPtr hWnd) {
            int processId;
            // The thread id returned by this call is discarded and only the process id is kept.
            GetWindowThreadProcessId(hWnd, out processId);
            return processId;
        }

        public static Rectangle GetWindowRect(IntPtr hWnd) {
            RECT rect;
            // The native call must return true. The rectangle is in screen coordinates.
            MustEqual(GetWindowRect(hWnd, out rect), true);
            return (Rectangle)rect;
        }

        public static IntPtr[] GetWindowsFromProcessId(int processId) {
            IntPtr[] hWnds;
            // Throws when the Try variant reports no windows for the process.
            if (!TryGetWindowsFromProcessId(processId, out hWnds)) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate window handle for process id '{0}'", processId));
            }
            return hWnds;
        }

        public static string GetWindowText(IntPtr hWnd) {
            // The buffer capacity is also the maximum count passed to the native call, so titles
            // longer than 255 characters come back truncated.
            StringBuilder sb = new StringBuilder(256);
            int length = GetWindowText(hWnd, sb, sb.Capacity);
            // Example: a title "Inbox" gives length 5, and Length is set to 5. A zero length
            // leaves the builder as the call left it.
            if (length > 0) {
                sb.Length = length;
            }
            return sb.ToString();
        }

        public static string GetWindowText(SafeHandle hWnd) {
            if (hWnd == null) throw new ArgumentNullException("hWnd");
            // Rejects null before reading the raw handle.
            return GetWindowText(hWnd.DangerousGetHandle());
        }

        //
        // Obtains the window text (if any) of the specified control.
        //
        public static string GetWindowText(Control control) {
            if (control == null) throw new ArgumentNullException("control");
            // Reading control.Handle creates the control's native window if it does not exist yet.
            return GetWindowText(control.Handle);
        }

        //
        // Retrieves the identifier of the thread that created the specified window.
        //
        public static int GetWindowThreadId(IntPtr hWnd) {
            int processId;
            // Returns the thread id and discards the process id.
            return GetWindowThreadProcessId(hWnd, out processId);
        }

        //
        // Retrieves the identifier of the thread that created the specified window and, optionally, the identifier of the process that created the window.
        //
        public static int GetWindowThreadProcessId(IntPtr hWnd, out int processId) {
            // A zero thread id goes through MustNotEqual rather than being returned.
            return MustNotEqual(GetWindowThreadProcessId_(hWnd, out processId), 0);
        }

        //
        // Invalidates the specified window, updates its region, and sends a WM_PAINT message.
        //
        public static void InvalidateWindow(IntPtr hWnd) {
            // UPDATENOW makes the repaint happen before the call returns. The whole window,
            // including its frame, is invalidated and erased.
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ERASE | RDW.UPDATENOW | RDW.FRAME);
        }

        //
        // http://stackoverflow.com/a/1529623
        //
        public static void MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint) {
            // Requires a true result from the native move.
            MustEqual(MoveWindow_(hWnd, x, y, width, height, repaint), true);
        }

        //
        // Updates the specified rectangle or region in a window's client area.
        //
        public static void RedrawWindow(IntPtr hWnd, Rectangle bounds, RDW flags) {
            RECT rect = (RECT)bounds;
            // Only the given rectangle is invalidated, since no region handle is passed.
            MustEqual(RedrawWindow(hWnd, ref rect, IntPtr.Zero, flags), true);
        }

        //
        // Invalidates the specified window, updates its region, and sends a WM_PAINT message.
        //
        public static void RedrawWindow(IntPtr hWnd, Rectangle bounds) {
            // Without UPDATENOW, the rectangle and all child windows are only invalidated, and
            // painting happens in the normal message cycle.
            RedrawWindow(hWnd, bounds, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }

        //
        // Invalidates the specified window, updates its region, and sends a WM_PAINT message.
        //
        public static void RedrawWindow(IntPtr hWnd, RDW flags) {
            // Zero for both rectangle and region makes the flags apply to the entire client area.
            MustEqual(RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, flags), true);
        }
    }
}
