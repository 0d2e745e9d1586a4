/*
 * Wraps Win32 and Windows CE enumeration calls as .NET sequences: Toolhelp snapshot walks for
 * modules and threads, flash cards, device manager searches, window trees and a process's memory
 * regions. The iterator methods call a First function, yield each entry, then loop on the matching
 * Next function until it returns false. Native buffers and handles held by an iterator stay open
 * only while the caller is still enumerating. Callback-based enumerations (auto-install entries,
 * menus, top windows) instead collect into a list before returning. Window searches combine
 * top-level filtering with a recursive walk through child and sibling links.
 */
namespace System.Native
{
    #region BCL

    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.Runtime.InteropServices;
    #endregion

    #region WINBASE.H

    public static partial class Win32
    {
        #region EnumerateModuleEntries
        /// <summary>
        /// The caller owns both handles; the moduleEntry buffer is reused on every step, so each
        /// yielded value is converted from it before the next call overwrites it.
        /// </summary>
        public static IEnumerable<MODULEENTRY32> EnumerateModuleEntries(SafeHandle snapshot, SafeHandle moduleEntry)
        {
            if (!Win32.Module32First(snapshot, moduleEntry))
                yield break;
            do
            {
                yield return MarshalSafe.ToStruct<MODULEENTRY32>(moduleEntry);
            } while (Win32.Module32Next(snapshot, moduleEntry));
        }
        #endregion

        #region EnumerateThreads
        public static IEnumerable<THREADENTRY32> EnumerateThreads(int processId)
        {
            // Because the filter below keeps every entry when processId is 0, passing 0 yields the
            // threads of all processes; otherwise only threads whose OwnerProcessId matches are
            // kept.
            using (var snapshot = Win32.CreateToolhelp32Snapshot(TH32CS.SNAPTHREAD | TH32CS.SNAPNOHEAPS, processId))
            {
                foreach (var entry in Win32.EnumerateThreadEntries(snapshot))
                {
                    if (processId == 0 || entry.OwnerProcessId == processId)
                        yield return entry;
                }
            }
        }

        public static IEnumerable<THREADENTRY32> EnumerateThreadEntries(SafeHandle snapshot)
        {
            var entry = default(THREADENTRY32);
            // Size is filled in before allocation so the native buffer already carries its own
            // size when Thread32First reads it.
            entry.Size = Marshal.SizeOf(typeof(THREADENTRY32));
            // The using keeps the unmanaged buffer alive until the inner iterator finishes, and
            // frees it when the caller stops enumerating or disposes the sequence.
            using (var threadEntry = Win32.Alloc<THREADENTRY32>((object)entry))
            {
                foreach (var item in Win32.EnumerateThreadEntries(snapshot, threadEntry))
                    yield return item;
            }
        }

        public static IEnumerable<THREADENTRY32> EnumerateThreadEntries(SafeHandle snapshot, SafeHandle theadEntry)
        {
            if (!Win32.Thread32First(snapshot, theadEntry))
                yield break;
            do
            {
                yield return MarshalSafe.ToStruct<THREADENTRY32>(theadEntry);
            } while (Win32.Thread32Next(snapshot, theadEntry));
        }
        #endregion

        public static IEnumerable<WIN32_FIND_DATA> EnumerateCards()
        {
            WIN32_FIND_DATA wIN32_FIND_DATA;
            // The first find fills the out struct; an invalid handle ends the sequence empty,
            // otherwise each filled struct is yielded before the next find.
            using (var handle = Win32.FindFirstFlashCard(out wIN32_FIND_DATA))
            {
                if (handle.IsInvalid)
                    yield break;
                do
                {
                    yield return wIN32_FIND_DATA;
                } while (Win32.FindNextFlashCard(handle, out wIN32_FIND_DATA));
            }
        }

        #region EnumProcessPaths
        public static IEnumerable<object> EnumProcessPaths()
        {
            var retVal = new List<object>();

            // The callback runs once per entry: OID entries add the object id and PATH entries the
            // path string, so the list mixes element types. The LAST type makes it return 0, and
            // every other case returns 1.
            Win32.CeEnumAutoInstallEntries((ref PAstruct pa, IntPtr lParam) =>
            {
                var result = 1;
                switch (pa.IdType)
                {
                    case EFileIDType.OID:
                        retVal.Add(pa.FileOID);
                        break;
                    case EFileIDType.PATH:
                        retVal.Add(pa.Pathname);
                        break;
                    case EFileIDType.LAST:
                        result = 0;
                        break;
                }
                return result;
            }, IntPtr.Zero);
            return retVal;
        }
        #endregion

        #region EnumMenuPath

        public static List<IMENUMINFO> EnumMenuPath()
        {
            var retVal = new List<IMENUMINFO>();
            // Every menu record is added and 1 is returned each time, so no record is filtered
            // out.
            Win32.IMenu_EnumMenus((ref IMENUMINFO menuInfo) => { retVal.Add(menuInfo); return 1; });
            return retVal;
        }

        public static IMENUMINFO? FindMenuInfoForClsid(IEnumerable<IMENUMINFO> menuInfos, Guid clsId)
        {
            // Casting to nullable makes FirstOrDefault return null, not a zeroed struct, when no
            // record has the given ClsId.
            return menuInfos.Where(x => x.ClsId == clsId).Select(x => (IMENUMINFO?)x).FirstOrDefault();
        }

        #endregion

        #region GetTopWindows

        public static List<IntPtr> GetTopWindows(Func<IntPtr, bool> hWndPredicate)
        {
            var retVal = new List<IntPtr>();
            // The predicate runs once per top-level window inside the callback, and the callback
            // always returns 1.
            Win32.EnumWindows((hWnd, lParam) =>
            {
                if (hWndPredicate(hWnd))
                {
                    retVal.Add(hWnd);
                }
                return 1;
            });
            return retVal;
        }
        #endregion

        #region GetDescendantWindows

        public static IEnumerable<IntPtr> GetDescendantWindows(IntPtr hWnd)
        {
            // Depth-first walk: the first child and its whole subtree, then each next sibling with
            // its subtree, via GW.CHILD and GW.HWNDNEXT. For children A and B where A has child
            // A1, the order is A, A1, B. Links are read lazily, so window changes during
            // enumeration affect the result.
            var hwndDescendant = Win32.GetWindow_(hWnd, GW.CHILD);

            if (hwndDescendant != IntPtr.Zero)
            {
                yield return hwndDescendant;
                foreach (var hwndChild in Win32.GetDescendantWindows(hwndDescendant))
                    yield return hwndChild;
                while ((hwndDescendant = Win32.GetWindow_(hwndDescendant, GW.HWNDNEXT)) != IntPtr.Zero)
                {
                    yield return hwndDescendant;
                    foreach (var hwndChild in Win32.GetDescendantWindows(hwndDescendant))
                        yield return hwndChild;
                }
            }
        }
        #endregion

        #region ScanAllWindowsForHwnd

        public static IEnumerable<IntPtr> ScanAllWindowsForHwnd(Func<IntPtr, bool> hWndValue)
        {
            var windows = Win32.GetTopWindows(hWndValue);
            // Descendants of each matching top-level window come first, then the top-level windows
            // themselves; descendants are not tested by the predicate.
            return windows.SelectMany(Win32.GetDescendantWindows).Concat(windows);
        }

        #region GetChildWindows

        public static IEnumerable<IntPtr> GetChildWindows(int threadId)
        {
            // Only top-level windows are matched against the thread id, so the descendants
            // returned with them are not checked against it.
            return ScanAllWindowsForHwnd(hwnd => GetWindowThreadId(hwnd) == threadId);
        }

        public static IEnumerable<IntPtr> GetProcessWindows(int processId)
        {
            return ScanAllWindowsForHwnd(x => GetWindowProcessId(x) == processId);
        }
        #endregion
        #endregion

        #region MemoryInformation

        /// <summary>
        /// Iterators over the process <see cref="MEMORY_BASIC_INFORMATION"/> regions.
        /// </summary>
        /// <param name="processId"></param>
        /// <returns></returns>
        public static IEnumerable<MEMORY_BASIC_INFORMATION> MemoryInformation(int processId)
        {
            var PE32 = default(PROCESSENTRY32);
            if (!Win32.TryGetProcessEntry(processId, out PE32))
                yield break;
            // The walk starts at the MemoryBase of the process entry, converted to a 32-bit value.
            var address = (uint)PE32.MemoryBase.ToInt32();
            var MBI = default(MEMORY_BASIC_INFORMATION);
            // Each step queries the region at base plus offset and advances by its RegionSize,
            // stopping at offset 0x2000000 or when VirtualQuery returns 0. Regions of 0x10000 and
            // 0x20000 move the offset to 0x10000, then 0x30000.
            for (uint length = 0; length < 0x2000000u; length += MBI.RegionSize)
            {
                MBI = default(MEMORY_BASIC_INFORMATION);
                if (Win32.VirtualQuery(new UIntPtr(address + length), ref MBI, Marshal.SizeOf(typeof(MEMORY_BASIC_INFORMATION))) == 0)
                    break;
                yield return MBI;
            }
        }
        #endregion

        #region FindTimeZone
        public static TimeZoneInfo FindTimeZone(IEnumerable<TimeZoneInfo> timeZones, string id)
        {
            // Ids are compared ignoring case; null is returned when no zone matches.
            return timeZones.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
        }
        #endregion

        #region FindDevices
        public static IEnumerable<DEVMGR_DEVICE_INFORMATION> FindDevices(DeviceSearchType searchType, SafeHandle searchParam)
        {
            SafeHandle handle;
            DEVMGR_DEVICE_INFORMATION deviceInfo;
            // If the first search fails the sequence ends at once; otherwise the first record
            // comes from this same call.
            if (!Win32.TryFindFirstDevice(searchType, searchParam, out handle, out deviceInfo))
                yield break;
            // Disposing the handle closes the search when the loop ends or the caller abandons
            // enumeration.
            using (handle)
            {
                yield return deviceInfo;
                while (Win32.TryFindNextDevice(handle, out deviceInfo))
                {
                    yield return deviceInfo;
                }
            }
        }

        public static IEnumerable<DEVMGR_DEVICE_INFORMATION> FindDevices(Guid classId)
        {
            // The allocation holding the GUID stays alive for the whole search and is released
            // only when enumeration ends.
            using (var searchParam = Win32.Alloc((object)classId))
            {
                foreach (var device in Win32.FindDevices(DeviceSearchType.Guid, searchParam))
                    yield return device;
            }
        }
        #endregion
    }

    #endregion
}
