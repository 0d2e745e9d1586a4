/*
 * Converts between FILETIME, SYSTEMTIME and DateTime, and wraps native calls that read or set file
 * times, the system and local clock and the time zone. After the clock or time-zone changes, a
 * broadcast tells other windows, and the time-zone setter also clears .NET's cached time-zone and
 * culture data so later reads see the change. The MIME helpers copy bytes into unmanaged memory
 * and call FindMimeFromData. Byte-array and stream overloads funnel into one range-checked method;
 * the extension lookups reuse it and then consult MimeTypeLookup.Default. The class helpers return
 * a CLSID for a media or MIME type.
 */
namespace System.Native {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Drawing.Text;
    using System.Security.Permissions;
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.InteropServices.ComTypes;
    using Assert = System.Diagnostics.Debug;
    using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

    public static partial class Win32
    {
        [Obsolete("Use fileTime.ToDateTimeLocal() extension method", true)]
        public static DateTime ConvertToDateTimeLocal(FILETIME fileTime)
        {
            // The error flag on Obsolete makes any call to this a compile error. The body joins
            // the low and high halves into the 64-bit count that DateTime.FromFileTime expects.
            return DateTime.FromFileTime((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        internal static DateTime ConvertToDateTimeLocal(byte[] time)
        {
            // Accepts the raw bytes of a FILETIME. A null array throws before the length check.
            if (time == null)
                throw new ArgumentNullException("time");
            var length = time.Length;
            switch (length)
            {
                // Only an 8-byte input is accepted; every other length throws
                // NotSupportedException.
                case 8:
                    return MarshalBinary.ToStruct<FILETIME>(time).ToDateTimeLocal();
            }
            throw new NotSupportedException();
        }
        [Obsolete("Use fileTime.ToDateTimeUtc() extension method", true)]
        public static DateTime ConvertToDateTimeUtc(FILETIME fileTime)
        {
            // Same as the local version, but FromFileTimeUtc returns a UTC DateTime with no
            // local-zone adjustment.
            return DateTime.FromFileTimeUtc((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        internal static DateTime ConvertToDateTimeUtc(byte[] time)
        {
            if (time == null)
                throw new ArgumentNullException("time");
            var length = time.Length;
            switch (length)
            {
                case 8:
                    // The 8 bytes are reinterpreted as a FILETIME struct; every other length falls
                    // through to NotSupportedException.
                    var filetime = MarshalBinary.ToStruct<FILETIME>(time);
                    return filetime.ToDateTimeUtc();
            }
            throw new NotSupportedException();
        }

        private static TIME_ZONE_INFORMATION ConvertToTIME_ZONE_INFORMATION(TimeZoneInfo timeZone)
        {
            // Only these seven ids are mapped, compared case-sensitively. Any other zone,
            // including a valid system zone, throws ArgumentOutOfRangeException.
            switch (timeZone.Id)
            {
                case "Hawaiian Standard Time":
                    return TIME_ZONE_INFORMATION.HAWAII;
                case "Pacific Standard Time":
                    return TIME_ZONE_INFORMATION.PACIFIC;
                case "Mountain Standard Time":
                    return TIME_ZONE_INFORMATION.MOUNTAIN;
                case "US Mountain Standard Time":
                    return TIME_ZONE_INFORMATION.MOUNTAIN_NO_DST;
                case "Central Standard Time":
                    return TIME_ZONE_INFORMATION.CENTRAL;
                case "Eastern Standard Time":
                    return TIME_ZONE_INFORMATION.EASTERN;
                case "UTC":
                    return TIME_ZONE_INFORMATION.UTC;
                default:
                    throw new ArgumentOutOfRangeException("timeZone");
            }
        }

        private static TimeZoneInfo ConvertToTimeZoneInfo(ref TIME_ZONE_INFORMATION timeZone)
        {
            // The native StandardName is matched against TimeZoneInfo.Id. First throws
            // InvalidOperationException when no system zone has that id.
            var id = timeZone.StandardName;
            return TimeZoneInfo.GetSystemTimeZones().First(t => t.Id == id);
        }

        internal static TIME_ZONE_ID GetCurrentTimeZoneId()
        {
            TIME_ZONE_INFORMATION tzi;
            // The filled structure is discarded; only the standard/daylight/unknown indicator is
            // returned.
            return GetTimeZoneInformation(out tzi);
        }

        public static TIME_ZONE_ID GetDynamicTimeZoneInformation(out DYNAMIC_TIME_ZONE_INFORMATION result)
        {
            // TIME_ZONE_ID.Invalid marks native failure and is rejected by MustNotEqual; the out
            // struct is filled by the native call.
            return MustNotEqual(GetDynamicTimeZoneInformation_(out result), TIME_ZONE_ID.Invalid);
        }

        public static void GetFileTime(SafeHandle hFile, out DateTime creationTime, out DateTime lastAccessTime, out DateTime lastWriteTime)
        {
            // Null and invalid handles are rejected here, before any native call.
            if (hFile == null)
                throw new ArgumentNullException("hFile");
            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            FILETIME ftCreationTime, ftLastAccessTime, ftLastWriteTime;
            MustEqual(GetFileTime(GetHandleOrZero(hFile), out ftCreationTime, out ftLastAccessTime, out ftLastWriteTime), true);
            // All three times are converted to local DateTime values.
            creationTime = ftCreationTime.ToDateTimeLocal();
            lastAccessTime = ftLastAccessTime.ToDateTimeLocal();
            lastWriteTime = ftLastWriteTime.ToDateTimeLocal();
        }

        //Retrieves the current local date and time.
        public static DateTime GetLocalTime()
        {
            SYSTEMTIME systemTime;
            GetLocalTime(out systemTime);
            // DateTimeKind.Local is passed so the result is tagged as local time.
            return systemTime.ToDateTime(DateTimeKind.Local);
        }

        //Retrieves the current system date and time.
        //The system time is expressed in Coordinated Universal Time (UTC).
        public static DateTime GetSystemTime()
        {
            SYSTEMTIME systemTime;
            GetSystemTime(out systemTime);
            // Tagged as UTC to match the native system clock.
            return systemTime.ToDateTime(DateTimeKind.Utc);
        }

        internal static TIME_ZONE_ID GetTimeZoneInformation(out TIME_ZONE_INFORMATION timeZoneInformation)
        {
            return MustNotEqual(GetTimeZoneInformation_(out timeZoneInformation), TIME_ZONE_ID.Invalid);
        }

        internal static TIME_ZONE_ID GetTimeZoneInformation(out TimeZoneInfo timeZoneInfo)
        {
            TIME_ZONE_INFORMATION timeZone;
            var value = GetTimeZoneInformation(out timeZone);
            // The id is returned unchanged, after the native info is mapped to a TimeZoneInfo; the
            // mapping throws if no zone matches.
            timeZoneInfo = ConvertToTimeZoneInfo(ref timeZone);
            return value;
        }

        public static bool IsCurrentTimeZoneDaylight()
        {
            // True only while the current zone is in daylight time.
            return GetCurrentTimeZoneId() == TIME_ZONE_ID.Daylight;
        }

        public static void SetDynamicTimeZoneInformation(ref DYNAMIC_TIME_ZONE_INFORMATION timeZoneInformation)
        {
            MustEqual(SetDynamicTimeZoneInformation_(ref timeZoneInformation), true);
        }

        public static void SetFileTime(SafeHandle hFile, DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime)
        {
            if (hFile == null)
                throw new ArgumentNullException("hFile");
            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            // Collects every unmanaged block allocated below so the finally can dispose each one,
            // including when the native call or a conversion throws.
            var handles = new List<SafeHandle>();
            try
            {
                // A null time is passed as IntPtr.Zero, which tells the native SetFileTime to
                // leave that timestamp unchanged; only the supplied ones are written.
                IntPtr pftCreationTime;
                if (creationTime.HasValue)
                {
                    // ToFileTime converts to UTC before building the FILETIME, so a local DateTime
                    // is stored as the matching UTC instant.
                    var ftCreationTime = ToFileTime(creationTime.Value);
                    var cftCreationTime = Alloc(ftCreationTime);
                    pftCreationTime = cftCreationTime.DangerousGetHandle();
                    handles.Add(cftCreationTime);
                }
                else
                    pftCreationTime = IntPtr.Zero;

                IntPtr pftLastAccessTime;
                if (lastAccessTime.HasValue)
                {
                    var ftLastAccessTime = ToFileTime(lastAccessTime.Value);
                    var cftLastAccessTime = Alloc(ftLastAccessTime);
                    pftLastAccessTime = cftLastAccessTime.DangerousGetHandle();
                    handles.Add(cftLastAccessTime);
                }
                else
                    pftLastAccessTime = IntPtr.Zero;
                IntPtr pftLastWriteTime;
                if (lastWriteTime.HasValue)
                {
                    var ftLastWriteTime = ToFileTime(lastWriteTime.Value);
                    var pfLastWriteTime = Alloc(ftLastWriteTime);
                    pftLastWriteTime = pfLastWriteTime.DangerousGetHandle();
                    handles.Add(pfLastWriteTime);
                }
                else
                    pftLastWriteTime = IntPtr.Zero;
                // All three pointers must stay valid until this call returns, which is why
                // disposal waits for the finally.
                MustEqual(SetFileTime(hFile.DangerousGetHandle(), pftCreationTime, pftLastAccessTime, pftLastWriteTime), true);
            }
            finally
            {
                foreach (var handle in handles)
                    handle.Dispose();
            }
        }

        //Sets the current local time and date.
        public static bool SetLocalTime(DateTime dateTime)
        {
            // The local time is applied, the TIMECHANGE and WININICHANGE broadcasts are sent, and
            // then the same time is applied and broadcast again only if the first set succeeded.
            // The result is from the last call made, so false means one of the two sets failed.
            var systemTime = (SYSTEMTIME)dateTime;
            var result = SetLocalTime(ref systemTime);
            if (result)
            {
                SendBroadcastMessage(WM.TIMECHANGE);
                SendBroadcastMessage(WM.WININICHANGE);
                result = SetLocalTime(ref systemTime);
                if (result)
                {
                    SendBroadcastMessage(WM.TIMECHANGE);
                    SendBroadcastMessage(WM.WININICHANGE);
                }
            }
            return result;
        }

        //Sets the current system time and date.
        //The system time is expressed in Coordinated Universal Time (UTC).
        public static bool SetSystemTime(DateTime value)
        {
            // Same double set as SetLocalTime, but only TIMECHANGE is broadcast after each
            // successful set.
            var systemTime = (SYSTEMTIME)value;
            var result = SetSystemTime(ref systemTime);
            if (result)
            {
                SendBroadcastMessage(WM.TIMECHANGE);
                result = SetSystemTime(ref systemTime);
                if (result)
                    SendBroadcastMessage(WM.TIMECHANGE);
            }
            return result;
        }

        // E.g. SetTimeZoneInformation(TimeZoneInfo.Local)
        public static void SetTimeZoneInformation(TimeZoneInfo timeZoneInfo)
        {
            // After the null check, the conversion accepts only the seven mapped zone ids and
            // throws for the rest.
            if (timeZoneInfo == null) throw new ArgumentNullException("timeZoneInfo");
            var timeZone = ConvertToTIME_ZONE_INFORMATION(timeZoneInfo);
            SetTimeZoneInformation(ref timeZone);
        }

        // E.g. SetTimeZoneInformation(TimeZoneInfo.Local)
        internal static void SetTimeZoneInformation(ref TIME_ZONE_INFORMATION tzi)
        {
            // Order matters: the native zone changes first, then windows are told through
            // WININICHANGE, and then .NET caches are cleared so TimeZoneInfo and culture data are
            // read again from the new setting.
            MustEqual(SetTimeZoneInformation_(ref tzi), true);
            SendBroadcastMessage(WM.WININICHANGE);
            TimeZoneInfo.ClearCachedData();
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
        }

        internal static FILETIME ToFileTime(DateTime value)
        {
            // FILETIME counts 100-nanosecond intervals since 1601-01-01 UTC, the same unit as
            // DateTime ticks, so subtracting the 1601 ticks rebases the value. For example, one
            // second after that epoch in UTC gives 10,000,000, with a high word of 0 and a low
            // word of 10,000,000. A DateTime of Unspecified kind is treated as local by
            // ToUniversalTime.
            var ticks = value.ToUniversalTime().Ticks - new DateTime(1601, 1, 1).Ticks;
            return new FILETIME() { dwHighDateTime = (int)HIDWORD(ticks), dwLowDateTime = (int)LODWORD(ticks) };
        }

        public static bool TryFindMimeFromData(byte[] buffer, int bufferOffset, int bufferSize, FMFD dwMimeFlags, out string result)
        {
            result = null;
            // Requires at least 3 bytes and a range inside the array. With a 10-byte buffer,
            // offset 0 and size 10 pass; size 2 fails, and so does offset 8, because it must be
            // below 8.
            if ((buffer != null) && (bufferOffset > -1) && (bufferOffset < buffer.Length - 2)
                 && (bufferSize > 2) && (buffer.Length - bufferOffset >= bufferSize))
            {
                // The bytes are copied into unmanaged memory so the native call gets a stable
                // pointer; the using frees that copy afterwards.
                using (var ptr = Alloc(bufferSize))
                {
                    MarshalSafe.Copy(buffer, bufferOffset, ptr, bufferSize);
                    IntPtr lpwszSuggestedMimeType;
                    var hr = FindMimeFromData(0, null, ptr.DangerousGetHandle(), bufferSize, null, dwMimeFlags, out lpwszSuggestedMimeType, 0);
                    if (hr == ERROR.SUCCESS)
                    {
                        try
                        {
                            // The MIME string is allocated by the native side. It is freed with
                            // FreeCoTaskMem in the finally, even if reading it fails.
                            result = Marshal.PtrToStringUni(lpwszSuggestedMimeType);
                        }
                        finally
                        {
                            Marshal.FreeCoTaskMem(lpwszSuggestedMimeType);
                        }
                    }
                }
            }
            // Success is signalled only by a non-null string; a failing HRESULT leaves result
            // null.
            return result != null;
        }

        public static bool TryFindMimeFromData(byte[] buffer, FMFD dwMimeFlags, out string result)
        {
            result = null;
            if (buffer != null)
            {
                // Checks the whole array; the range rules still require at least 3 bytes.
                return TryFindMimeFromData(buffer, 0, buffer.Length, dwMimeFlags, out result);
            }
            return false;
        }

        public static bool TryFindMimeFromData(byte[] buffer, out string result)
        {
            result = null;
            if (buffer != null)
            {
                return TryFindMimeFromData(buffer, 0, buffer.Length, FMFD.DEFAULT, out result);
            }
            return false;
        }

        public static bool TryFindMimeFromData(System.IO.Stream stream, FMFD dwMimeFlags, out string result)
        {
            bool ok = false;
            result = null;
            if ((stream != null) && stream.CanRead)
            {
                // Only one Read of up to 256 bytes is made. The stream stays advanced past those
                // bytes and is not rewound here. A read of 2 bytes or fewer fails the size rule
                // and returns false.
                byte[] buffer = new byte[256];
                var read = stream.Read(buffer, 0, buffer.Length);
                ok = TryFindMimeFromData(buffer, 0, read, dwMimeFlags, out result);
            }
            return ok;
        }

        public static bool TryFindMimeFromData(System.IO.Stream stream, out string result)
        {
            return TryFindMimeFromData(stream, FMFD.DEFAULT, out result);
        }

        public static bool TryGetExtensionsFromData(byte[] buffer, int bufferOffset, int bufferSize, FMFD dwMimeFlags, out string[] result)
        {
            result = null;
            string mt;
            // The MIME type is detected first; extensions are looked up only when detection
            // succeeds, and result stays null otherwise.
            if (TryFindMimeFromData(buffer, bufferOffset, bufferSize, dwMimeFlags, out mt))
            {
                return MimeTypeLookup.Default.TryGetExtensions(mt, out result);
            }
            return false;
        }

        public static bool TryGetExtensionsFromData(byte[] buffer, FMFD dwMimeFlags, out string[] result)
        {
            result = null;
            if (buffer != null)
            {
                return TryGetExtensionsFromData(buffer, 0, buffer.Length, dwMimeFlags, out result);
            }
            return false;
        }

        public static bool TryGetExtensionsFromData(byte[] buffer, out string[] result)
        {
            result = null;
            if (buffer != null)
            {
                return TryGetExtensionsFromData(buffer, 0, buffer.Length, FMFD.DEFAULT, out result);
            }
            return false;
        }

        public static bool TryGetExtensionsFromData(System.IO.Stream stream, FMFD dwMimeFlags, out string[] result)
        {
            bool ok = false;
            result = null;
            if ((stream != null) && stream.CanRead)
            {
                // Same single 256-byte read as the MIME stream overload, with the same effect on
                // the stream position.
                byte[] buffer = new byte[256];
                var read = stream.Read(buffer, 0, buffer.Length);
                ok = TryGetExtensionsFromData(buffer, 0, read, dwMimeFlags, out result);
            }
            return ok;
        }

        public static bool TryGetExtensionsFromData(System.IO.Stream stream, out string[] result)
        {
            return TryGetExtensionsFromData(stream, FMFD.DEFAULT, out result);
        }

        #region Classes

        public static bool TryFindMediaTypeClass(string mediaType, out Guid result)
        {
            result = Guid.Empty;
            if (!string.IsNullOrEmpty(mediaType))
            {
                Guid clsid = new Guid();
                // The media type string is passed as is; only a SUCCESS result copies the CLSID
                // out.
                if (FindMediaTypeClass(0, (mediaType), ref clsid, 0) == ERROR.SUCCESS)
                {
                    result = clsid;
                }
            }
            // Success is judged by a non-empty GUID, so a call that succeeded but produced
            // Guid.Empty still returns false.
            return result != Guid.Empty;
        }

        public static bool TryFindMimeTypeClass(string mimeType, out Guid result)
        {
            result = new Guid();
            // Only the MIME type is supplied; the file name and data arguments are left empty.
            // Success is judged by the HRESULT alone.
            if (!string.IsNullOrEmpty(mimeType) && GetClassFileOrMime(0, null, null, 0, mimeType, 0, ref result) == ERROR.SUCCESS)
            {
                return true;
            }
            return false;
        }

        public static bool TryFindMimeClassFromData(byte[] buffer, out Guid result)
        {
            result = new Guid();
            // The whole buffer is passed as the data to classify. A null buffer returns false
            // without calling the native side.
            if ((buffer != null) && (GetClassFileOrMime(0, null, buffer, buffer.Length, null, 0, ref result) == ERROR.SUCCESS))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
