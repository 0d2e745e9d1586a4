/*
 * Wraps several Win32 calls as managed helpers: running a delegate through a hidden message
 * window, listing fonts and ACM audio drivers and format tags, and walking folders for files. The
 * run-on-window path posts message 0 to the window, and its window procedure runs the delegate
 * when that message arrives, while the calling thread polls a shared flag. The font and ACM
 * helpers pass a lambda callback to an enumeration API, and each callback call adds one item to a
 * list. The file helpers are lazy iterators that list a folder's own entries first and then
 * recurse into each subfolder when AllDirectories is requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;

namespace System.Native
{
    public static partial class Win32
    {
        #region MISC

        #endregion


        /// <summary>
        /// The Action is wrapped as a Func&lt;object&gt; that returns null, so both overloads share
        /// one message-window path, and the bool reports whether the action ran before the wait
        /// ended.
        /// </summary>
        private static bool InvokeInUIThread(Action method)
        {
            return InvokeInUIThread(() => { method(); return default(object); });
        }


        /// <summary>
        /// Returns true only once the window procedure has handled message 0 and run the method.
        /// Returns false if posting the message fails or 30 seconds pass first. The method's return
        /// value is not passed back to the caller.
        /// </summary>
        private static bool InvokeInUIThread<T>(Func<T> method)
        {
            T tempResult;
            bool retVal = false;
            IntPtr origWndProc = IntPtr.Zero;
            bool forwarding = false;
            // The window procedure closure captures retVal, origWndProc and forwarding, so the
            // polling loop below sees retVal change once message 0 has been handled.
            using (MessageWindow source = new MessageWindow((wnd, msg, wParam, lParam) =>
            {
                // Message 0 is the message PostMessage sends below, so this branch runs the method
                // and returns 1 instead of passing the message on.
                if (msg == 0)
                {

                    tempResult = method();
                    retVal = true;
                    return new IntPtr(1);
                }
                else if (origWndProc != IntPtr.Zero && !forwarding)
                {
                    // Guards against re-entry: if the original procedure sends another message
                    // back into this delegate, the nested call goes to DefWindowProc rather than
                    // through CallWindowProc again.
                    forwarding = true;
                    try
                    {
                        return CallWindowProc(origWndProc, wnd, msg, wParam, lParam);
                    }
                    finally
                    {
                        // Cleared in finally so that, even if the forwarded call throws, later
                        // messages can still reach the original procedure.
                        forwarding = false;
                    }
                }
                return DefWindowProc(wnd, msg, wParam, lParam);
            }))
            {
                // Index -4 reads the window's current procedure pointer. Until it is stored,
                // origWndProc is zero, so every message other than 0 goes straight to
                // DefWindowProc.
                origWndProc = (IntPtr)GetWindowLong(source.Hwnd, -4);
                // If the post fails, no wait takes place and retVal is still false when the window
                // is disposed.
                if (PostMessage(source.Hwnd, 0, IntPtr.Zero, IntPtr.Zero))
                {
                    System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
                    // Checks once per millisecond for up to 30000 ms. If nothing processes the
                    // window's message queue in that time, the window is disposed and false is
                    // returned.
                    while (!retVal && stopwatch.ElapsedMilliseconds < 30000)
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Collects each font that EnumFontFamiliesEx reports for the given face name and charset.
        /// Each callback copies its ENUMLOGFONT, NEWTEXTMETRIC and font type into one
        /// LOGFONT_FAMILY_ITEM.
        /// </summary>
        private static List<LOGFONT_FAMILY_ITEM> GetLogFonts(IntPtr hdc, string faceName, int charset)
        {
            List<LOGFONT_FAMILY_ITEM> retVal = new List<LOGFONT_FAMILY_ITEM>();
            LOGFONT lf = default(LOGFONT);
            lf.FaceName = faceName;
            lf.lfCharSet = charset;

            // The LOGFONT is marshalled into memory held by the SafeHandle, which is released when
            // the using block ends, after the enumeration call has returned.
            using (SafeHandle logFontPtr = AllocCoTaskMem(lf))
            {
                EnumFontFamiliesExEnumFontFamExProc proc = (ref ENUMLOGFONT enumLogFont, ref NEWTEXTMETRIC newTextMetric, FONTTYPE fontType, IntPtr param) =>
                {
                    LOGFONT_FAMILY_ITEM data = default(LOGFONT_FAMILY_ITEM);
                    data.EnumLogFont = enumLogFont;
                    data.NewTextMetric = newTextMetric;
                    data.FontType = fontType;
                    retVal.Add(data);
                    // Returning 1 asks the enumeration to continue. The return value of
                    // EnumFontFamiliesEx is not checked, so the list holds whatever the callback
                    // collected.
                    return 1;
                };
                EnumFontFamiliesEx(hdc, logFontPtr, proc, 0, 0U);
            }

            return retVal;
        }

        /// <summary>
        /// Same collection as the other overload, but the LOGFONT is left default-initialized, with
        /// no face name or charset assigned.
        /// </summary>
        private static List<LOGFONT_FAMILY_ITEM> GetLogFonts(IntPtr hdc)
        {
            List<LOGFONT_FAMILY_ITEM> retVal = new List<LOGFONT_FAMILY_ITEM>();
            LOGFONT lf = default(LOGFONT);

            using (SafeHandle logFontPtr = AllocCoTaskMem(lf))
            {
                EnumFontFamiliesExEnumFontFamExProc proc = (ref ENUMLOGFONT enumLogFont, ref NEWTEXTMETRIC newTextMetric, FONTTYPE fontType, IntPtr param) =>
                {
                    LOGFONT_FAMILY_ITEM data = default(LOGFONT_FAMILY_ITEM);
                    data.EnumLogFont = enumLogFont;
                    data.NewTextMetric = newTextMetric;
                    data.FontType = fontType;
                    retVal.Add(data);
                    return 1;
                };
                EnumFontFamiliesEx(hdc, logFontPtr, proc, 0, 0U);
            }

            return retVal;
        }




        /// <summary>
        /// acmDrvIds only presizes the list. The driver ids come from a fresh AcmDriverEnum, and
        /// AcmDriverDetails is called once for each id the enumeration reports, in that order.
        /// </summary>
        internal static IList<ACMDRIVERDETAILS> GetDriverDetails(IList<IntPtr> acmDrvIds)
        {
            List<ACMDRIVERDETAILS> retVal = new List<ACMDRIVERDETAILS>(acmDrvIds.Count);

            int ret = AcmDriverEnum((hAcmDriverId, inst, support) =>
                {
                    ACMDRIVERDETAILS data = AcmDriverDetails(hAcmDriverId);
                    retVal.Add(data);
                    return 1;
                }, 0, 0);

            // Any result other than NOERROR throws, and the details collected so far are
            // discarded.
            if (ret != MMSYSERR.NOERROR)
            {
                throw new InvalidOperationException("AcmDriverEnum");
            }

            return retVal;
        }


        /// <summary>
        /// Returns the driver ids in the order AcmDriverEnum reports them, and throws on any
        /// enumeration error.
        /// </summary>
        internal static IList<IntPtr> GetIntPtrs()
        {
            List<IntPtr> retval = new List<IntPtr>();

            int ret;

            ret = AcmDriverEnum((hAcmDriverId, inst, support) =>
                {
                    retval.Add(hAcmDriverId);
                    return 1;
                }, 0, 0);

            if (ret != MMSYSERR.NOERROR)
            {
                throw new InvalidOperationException("AcmDriverEnum");
            }

            return retval;
        }


        /// <summary>
        /// acmDrvIds is used only for capacity. The enumeration uses a null driver and one details
        /// block with its Size set, and each callback copies the details struct right away.
        /// </summary>
        internal static IList<ACMFORMATTAGDETAILS> GetFormatTagDetails(IList<IntPtr> acmDrvIds)
        {
            List<ACMFORMATTAGDETAILS> retVal = new List<ACMFORMATTAGDETAILS>(acmDrvIds.Count);

            // The callback ignores the driver id and instance arguments and reads only the pointer
            // to the details block.
            AcmFormatTagEnumProc callback = (hAcmDriverId, hFormatTagDetails, inst, support) =>
                {
                    retVal.Add(hFormatTagDetails.ToStruct<ACMFORMATTAGDETAILS>());
                    return 1;
                };

            int ret;
            // acmFormatTagEnum fills this block for each tag; it rejects a null one.
            using (var details = Alloc(new ACMFORMATTAGDETAILS() { Size = Marshal.SizeOf(typeof(ACMFORMATTAGDETAILS)) }))
                ret = AcmFormatTagEnum(IntPtr.Zero, details.DangerousGetHandle(), callback, 0, 0);

            if (ret != MMSYSERR.NOERROR)
            {
                throw new InvalidOperationException("AcmFormatTagEnum");
            }

            return retVal;
        }



        /// <summary>
        /// Lazy: each path from FindFolders is wrapped in a DirectoryInfo only when the caller
        /// advances the enumeration.
        /// </summary>
        internal static IEnumerable<DirectoryInfo> FindDirectories(string fullPath, SearchOption searchOption)
        {
            foreach (var item in FindFolders(fullPath, searchOption))
            {
                DirectoryInfo result = new DirectoryInfo(item);
                yield return result;
            }
        }


        /// <exception cref="DirectoryNotFoundException">Can't enum directories/files</exception>
        /// <exception cref="ArgumentException">Invalid argument</exception>
        /// <exception cref="ArgumentNullException">Invalid argument</exception>
        internal static IEnumerable<string> FindFileNames(string folder, string searchPattern, SearchOption searchOption)
        {
            // Because this is an iterator, these argument and existence checks run on the first
            // MoveNext, not when the method is called.
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (folder == string.Empty)
            {
                throw new ArgumentException("folder");
            }

            // This checks that folder itself exists.
            if (!System.IO.Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException();
            }

            WIN32_FIND_DATA wfd;
            // Entries with the DIRECTORY attribute bit set are dropped, so only non-directory
            // names are yielded, each joined to folder.
            foreach (var item in FindFiles(folder, searchPattern).Where(x => (x.FileAttributes & FILE_ATTRIBUTE.DIRECTORY) == 0))
            {
                wfd = item;
                yield return System.IO.Path.Combine(folder, wfd.FileName);
            }

            // Recursion happens depth-first after the current folder's files. Each subfolder goes
            // through the same existence check.
            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (string str in FindSubFolderNames(folder))
                {
                    foreach (var item in FindFileNames(System.IO.Path.Combine(folder, str), searchPattern, System.IO.SearchOption.AllDirectories))
                    {
                        yield return item;
                    }
                }
            }
        }


        /// <summary>
        /// Search for files from folders.
        /// </summary>
        /// <param name="folder">Top folder</param>
        /// <param name="searchPattern">Filter for file search.</param>
        /// <param name="searchOption">Top folder or with subfolders</param>
        /// <exception cref="DirectoryNotFoundException">Can't enum directories/files</exception>
        /// <exception cref="ArgumentException">Invalid argument</exception>
        /// <exception cref="ArgumentNullException">Invalid argument</exception>
        internal static IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern, SearchOption searchOption)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (folder == string.Empty)
            {
                throw new ArgumentException("folder");
            }

            // Like FindFileNames, this requires folder itself to exist.
            if (!System.IO.Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException();
            }
            // The two-argument overload searches only this folder. Recursion into subfolders is
            // handled below.
            foreach (var result in FindFiles(folder, searchPattern))
            {
                yield return result;
            }

            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (string str in FindSubFolderNames(folder))
                {
                    foreach (var result in FindFiles(System.IO.Path.Combine(folder, str), searchPattern, System.IO.SearchOption.AllDirectories))
                    {
                        yield return result;
                    }
                }
            }
        }
    }
}
