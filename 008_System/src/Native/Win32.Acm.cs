/*
 * Wraps the Audio Compression Manager (ACM) functions of the Windows multimedia API. Most wrappers
 * pass their arguments to a native entry point and hand the returned code to MustEqual together
 * with 0, the ACM success code. The enumeration wrappers collect what the native callback delivers
 * into a List captured by a lambda, then return it as an array once the native call returns.
 * Driver IDs from AcmDriverIdEnum feed AcmDriverOpen, whose handle drives the format queries. A
 * stream handle from AcmStreamOpen is then used by the prepare, size, convert and unprepare
 * wrappers. Most SafeHandle overloads unwrap the handle and forward to an IntPtr overload.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {

        #region acmDriverEnum

        /// <summary>
        /// Wrapper around the acmDriverEnum API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd755052.aspx</remarks>
        internal static ACMDRIVERDETAILS[] AcmDriverEnum(int instance, ACM_DRIVERENUMF flags)
        {
            // The list is filled from the callback while acmDriverEnum runs, so it is complete
            // when the native call returns.
            var retVal = new List<ACMDRIVERDETAILS>();

            MustEqual(
                acmDriverEnum(
                    (hAcodrIn, cbDriverDetails, dwInstance, fdwSupport) =>
                    {
                        // The callback's second argument is used as a pointer to a native
                        // ACMDRIVERDETAILS, and the struct size decides how many bytes are taken
                        // from it.
                        var structSize = Marshal.SizeOf(typeof(ACMDRIVERDETAILS));
                        using (var data = Alloc(structSize))
                        {
                            var bytes = new byte[structSize];
                            // The bytes are copied twice, from the ACM pointer into a managed
                            // array and then into the Alloc buffer, so MarshalSafe.ToStruct reads
                            // from a buffer this code allocated.
                            Marshal.Copy(cbDriverDetails, bytes, 0, structSize);
                            Marshal.Copy(bytes, 0, data.DangerousGetHandle(), structSize);
                            var driverDetails = MarshalSafe.ToStruct<ACMDRIVERDETAILS>(data);
                            retVal.Add(driverDetails);
                            // Returning true tells acmDriverEnum to go on to the next driver;
                            // false would end the enumeration early.
                            return true;
                        }
                    },
                    instance, flags), 0);

            // The array is empty when no driver matches flags.
            return retVal.ToArray();
        }

        #endregion

        #region acmDriverID

        /// <summary>
        /// Wrapper around the acmDriverID API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd755053.aspx</remarks>
        internal static IntPtr AcmDriverId(IntPtr hDriver)
        {
            IntPtr retVal;
            // The driver ID comes back through the out argument, and the flags argument is passed
            // as 0.
            MustEqual(acmDriverID(hDriver, out retVal, 0), 0);
            return retVal;
        }

        #endregion

        #region acmDriverEnum

        /// <summary>
        /// Wrapper around the acmDriverEnum API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd755052.aspx</remarks>
        internal static IntPtr[] AcmDriverIdEnum(int instance, ACM_DRIVERENUMF flags)
        {
            var retVal = new List<IntPtr>();

            MustEqual(
                acmDriverEnum(
                    (hAcodrIn, cbDriverDetails, dwInstance, fdwSupport) =>
                    {
                        // Only the driver ID of each enumerated driver is kept, without reading
                        // its details; these IDs are what AcmDriverOpen takes.
                        retVal.Add(hAcodrIn);
                        return true;
                    },
                    instance, flags), 0);

            return retVal.ToArray();
        }

        #endregion

        #region acmDriverOpen

        /// <summary>
        /// Wrapper around the acmDriverOpen API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd755054.aspx</remarks>
        internal static SafeHandle AcmDriverOpen(IntPtr hDriverId)
        {
            IntPtr phad;
            MustEqual(acmDriverOpen(out phad, hDriverId, 0), 0);
            // The opened handle is wrapped with ownsHandle set to true, so the returned SafeHandle
            // owns it; callers keep it undisposed while formats or streams use it.
            return new SafeAcmDriverHandle(phad, true);
        }

        #endregion

        #region acmDriverStandardFormats

        /// <summary>
        /// A convience wrapper around acmFormatDetails that returns all the WAVEFORMATEX entities from a given format tag.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757364.aspx</remarks>
        internal static WAVEFORMATEX[] AcmDriverStandardFormats(SafeHandle hDriver, ref ACMFORMATTAGDETAILS formatTagDetails)
        {
            // There is one slot per standard format of the tag, and the loop index doubles as the
            // FormatIndex asked for; StandardFormats 0 gives an empty array.
            var retVal = new WAVEFORMATEX[formatTagDetails.StandardFormats];

            for (int i = 0; i < (int)formatTagDetails.StandardFormats; i++)
            {
                // FormatSize 16 means no extra bytes; otherwise the extra count is what lies past
                // the 18-byte WAVEFORMATEX header. Example: FormatSize 50 gives ExtraSize 32 and a
                // 32-byte Extra array, and FormatSize 18 gives 0.
                short extra_bytes = (short)(formatTagDetails.FormatSize == 16 ? 0 : formatTagDetails.FormatSize - 18);
                // The tag is narrowed through short and ushort before becoming a WAVE_FORMAT, and
                // Extra is sized to match ExtraSize.
                var wfx = new WAVEFORMATEX() { FormatTag = (WAVE_FORMAT)(ushort)(short)formatTagDetails.FormatTag, ExtraSize = extra_bytes, Extra = new byte[extra_bytes] };
                // Both wfx and FormatSize go to Alloc, and the driver writes the format into the
                // resulting buffer.
                using (var formatPtr = Alloc(wfx, formatTagDetails.FormatSize))
                {
                    // Size must hold the size of ACMFORMATDETAILS. FormatIndex and FormatTag
                    // identify the requested format, and Format with FormatSize points at the
                    // buffer that receives it.
                    var fd = new ACMFORMATDETAILS()
                    {
                        Size = Marshal.SizeOf(typeof(ACMFORMATDETAILS)),
                        FormatSize = formatTagDetails.FormatSize,
                        Format = formatPtr.DangerousGetHandle(),
                        FormatIndex = i,
                        FormatTag = formatTagDetails.FormatTag
                    };
                    AcmFormatDetails(hDriver, ref fd, ACM_FORMATDETAILSF.UNKNOWN);
                    // The buffer the driver filled is read back into wfx, so each slot holds the
                    // format as the driver described it.
                    MarshalSafe.ToStruct(formatPtr, wfx);
                    retVal[i] = wfx;
                }
            }

            return retVal;
        }

        /// <summary>
        /// A convience wrapper around acmFormatTagEnum that returns all the WAVEFORMATEX entities and formattag information.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757364.aspx</remarks>
        internal static WAVEFORMATEX[] AcmDriverStandardFormats(SafeHandle hDriver)
        {
            var retVal = new List<WAVEFORMATEX>();

            // The 0 is forwarded as the instance value of the enumeration.
            var tagDetailsList = AcmFormatTagEnum(hDriver, /*all formats*/0);
            // Each tag's details are passed by ref straight from the array element. Results are
            // appended tag by tag in enumeration order, and within a tag by format index. Example:
            // tags with 3 and 2 standard formats give 5 entries.
            for (int tagDetailsIndex = 0; tagDetailsIndex < tagDetailsList.Length; tagDetailsIndex++)
                retVal.AddRange(AcmDriverStandardFormats(hDriver, ref tagDetailsList[tagDetailsIndex]));

            return retVal.ToArray();
        }

        #endregion

        #region acmFormatDetails

        /// <summary>
        /// Asks a specified ACM driver to provide details about an audio format supported by that ACM driver.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757365.aspx</remarks>
        internal static void AcmFormatDetails(IntPtr hDriver, ref ACMFORMATDETAILS formatDetails, ACM_FORMATDETAILSF flags)
        {
            MustEqual(acmFormatDetails(hDriver, ref formatDetails, flags), 0);
        }

        /// <summary>
        /// Asks a specified ACM driver to provide details about an audio format supported by that ACM driver.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757365.aspx</remarks>
        internal static void AcmFormatDetails(SafeHandle hDriver, ref ACMFORMATDETAILS formatDetails, ACM_FORMATDETAILSF flags)
        {
            // DangerousGetHandle reads the raw handle without touching the SafeHandle's reference
            // count, so hDriver must stay undisposed until the call returns.
            AcmFormatDetails(hDriver.DangerousGetHandle(), ref formatDetails, flags);
        }

        #endregion

        #region acmFormatEnum

        /// <summary>
        /// Wrapper around acmFormatEnum.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757366.aspx</remarks>
        internal static void AcmFormatEnum(IntPtr hDriver, ref ACMFORMATDETAILS formatDetails, ACMFORMATENUMCB callback, int instance, ACM_FORMATENUMF flags)
        {
            // formatDetails, callback, instance and flags reach acmFormatEnum unchanged, and the
            // callback is invoked during this call.
            MustEqual(acmFormatEnum(hDriver, ref formatDetails, callback, instance, flags), 0);
        }

        #endregion

        #region acmFormatSuggest

        /// <summary>
        /// Wrapper around the acmFormatSuggest API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757367.aspx</remarks>
        internal static void AcmFormatSuggest(IntPtr hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, ACM_FORMATSUGGESTF flags)
        {
            // The destination size given to ACM is the marshalled size of destinationFormat as it
            // is passed in.
            MustEqual(acmFormatSuggest(hDriver, ref sourceFormat, ref destinationFormat, Marshal.SizeOf(destinationFormat), flags), 0);
        }

        #endregion

        #region acmFormatTagEnum

        /// <summary>
        /// Wrapper around the acmFormatTagEnum API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757375.aspx</remarks>
        internal static void AcmFormatTagEnum(IntPtr hDriver, ACMFORMATTAGENUMCB callback, int instance)
        {
            // Size must be set before the call. The driver fills this buffer and hands its
            // contents to the callback, and the using block keeps the buffer alive for the whole
            // enumeration.
            var details = new ACMFORMATTAGDETAILS() { Size = Marshal.SizeOf(typeof(ACMFORMATTAGDETAILS)) };
            // The enumeration flags are passed as 0.
            using (var detailsPtr = Alloc(details))
                MustEqual(acmFormatTagEnum(hDriver, detailsPtr.DangerousGetHandle(), callback, instance, 0), 0);
        }

        /// <summary>
        /// Wrapper around the acmFormatTagEnum API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757375.aspx</remarks>
        internal static void AcmFormatTagEnum(SafeHandle hDriver, ACMFORMATTAGENUMCB callback, int instance)
        {
            AcmFormatTagEnum(hDriver.DangerousGetHandle(), callback, instance);
        }


        /// <summary>
        /// Wrapper around acmFormatTagEnum providing a simple array of format tag details concerning the hDriver.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757375.aspx</remarks>
        internal static ACMFORMATTAGDETAILS[] AcmFormatTagEnum(SafeHandle hDriver, int instance)
        {
            var retVal = new List<ACMFORMATTAGDETAILS>();
            // Each tag's details arrive as a marshalled struct and are appended in the order the
            // driver reports them; the other callback parameters are ignored.
            AcmFormatTagEnum(hDriver, (_, details, dwInstance, _1, _2) =>
            {
                retVal.Add(details);
                // Returning 1 tells the enumeration to continue with the next tag.
                return 1;
            }, instance);
            return retVal.ToArray();
        }

        #endregion

        #region acmMetrics

        /// <summary>
        /// Wrapper around the acmMetrics API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757376.aspx</remarks>
        internal static uint AcmMetrics(IntPtr hAcmObject, ACM_METRIC metricIndex)
        {
            uint retVal;
            // The handle is checked before any allocation or native call. System-wide count
            // metrics need hAcmObject to be zero. Driver priority, support and hardware wave
            // metrics need a non-zero handle. COUNT_LOCAL_DISABLED and the two MAX_SIZE metrics
            // accept either, and any other value throws ArgumentOutOfRangeException. Example:
            // COUNT_CODECS with a driver handle throws ArgumentException naming hAcmObject.
            switch (metricIndex)
            {
                case ACM_METRIC.COUNT_DRIVERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_CODECS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_CONVERTERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_FILTERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_DISABLED: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_HARDWARE: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_LOCAL_DRIVERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_LOCAL_CODECS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_LOCAL_CONVERTERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.COUNT_LOCAL_DISABLED: break;
                case ACM_METRIC.COUNT_LOCAL_FILTERS: if (hAcmObject != IntPtr.Zero) throw new ArgumentException("Value must be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.DRIVER_PRIORITY: if (hAcmObject == IntPtr.Zero) throw new ArgumentException("Value must not be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.DRIVER_SUPPORT: if (hAcmObject == IntPtr.Zero) throw new ArgumentException("Value must not be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.HARDWARE_WAVE_INPUT: if (hAcmObject == IntPtr.Zero) throw new ArgumentException("Value must not be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.HARDWARE_WAVE_OUTPUT: if (hAcmObject == IntPtr.Zero) throw new ArgumentException("Value must not be null for this metric", "hAcmObject"); break;
                case ACM_METRIC.MAX_SIZE_FILTER: break;
                case ACM_METRIC.MAX_SIZE_FORMAT: break;
                default: throw new ArgumentOutOfRangeException("metricIndex");
            }
            // ACM writes the metric into a uint-sized native buffer. It is read back after the
            // result code is checked, and the buffer is released when the using block ends.
            using (var pmStats = Alloc<uint>())
            {
                MustEqual(acmMetrics(hAcmObject, metricIndex, pmStats.DangerousGetHandle()), 0);
                retVal = MarshalSafe.ReadUInt32(pmStats);
            }
            return retVal;
        }

        /// <summary>
        /// Wrapper around the acmMetrics API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757376.aspx</remarks>
        internal static uint AcmMetrics(ACM_METRIC metricIndex)
        {
            IntPtr hAcmObject;
            // Every metric that accepts a zero handle gets IntPtr.Zero, so the delegated call
            // passes the other overload's checks. The four driver-scoped metrics throw
            // InvalidOperationException, since this overload has no handle to give.
            switch (metricIndex)
            {
                case ACM_METRIC.COUNT_DRIVERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_CODECS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_CONVERTERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_FILTERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_DISABLED: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_HARDWARE: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_LOCAL_DRIVERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_LOCAL_CODECS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_LOCAL_CONVERTERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_LOCAL_DISABLED: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.COUNT_LOCAL_FILTERS: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.DRIVER_PRIORITY: throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.DRIVER_SUPPORT: throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.HARDWARE_WAVE_INPUT: throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.HARDWARE_WAVE_OUTPUT: throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.MAX_SIZE_FILTER: hAcmObject = IntPtr.Zero; break;
                case ACM_METRIC.MAX_SIZE_FORMAT: hAcmObject = IntPtr.Zero; break;
                default: throw new ArgumentOutOfRangeException("metricIndex");
            }
            // The checks, buffer handling and native call all come from the two-argument overload.
            return AcmMetrics(hAcmObject, metricIndex);
        }

        #endregion

        #region acmStreamClose

        /// <summary>
        /// Wrapper around the acmStreamClose API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757378.aspx</remarks>
        internal static bool AcmStreamClose(IntPtr hStream)
        {
            // The result does not go through MustEqual: a non-zero code comes back as false rather
            // than being checked. The close flags are 0.
            var retVal = acmStreamClose(hStream, 0);
            return retVal == 0;
        }

        #endregion

        #region acmStreamConvert

        /// <summary>
        /// Wrapper around the acmStreamConvert API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757379.aspx</remarks>
        internal static void AcmStreamConvert(IntPtr hStream, ref ACMSTREAMHEADER streamHeader, ACM_STREAMCONVERTF flags)
        {
            // The header must already have been prepared on this stream with
            // AcmStreamPrepareHeader before it is converted.
            MustEqual(acmStreamConvert(hStream, ref streamHeader, flags), 0);
        }

        /// <summary>
        /// Wrapper around the acmStreamConvert API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757379.aspx</remarks>
        internal static void AcmStreamConvert(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader, ACM_STREAMCONVERTF flags)
        {
            AcmStreamConvert(hStream.DangerousGetHandle(), ref streamHeader, flags);
        }

        #endregion

        #region acmStreamOpen

        /// <summary>
        /// Wrapper around the acmStreamOpen API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757381.aspx</remarks>
        internal static SafeHandle AcmStreamOpen(IntPtr hDriver, ref WAVEFORMATEX format, ref WAVEFILTER waveFilter, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            IntPtr phStream;
            // format is passed as both the source and the destination format, and waveFilter fills
            // the filter slot.
            MustEqual(acmStreamOpen(out phStream, hDriver, ref format, ref format, ref waveFilter, callback, instance, flags), 0);
            // The returned SafeAcmStreamHandle is created with ownsHandle set to true, so it owns
            // the new stream handle.
            return new SafeAcmStreamHandle(phStream, true);
        }

        /// <summary>
        /// Wrapper around the acmStreamOpen API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757381.aspx</remarks>
        internal static SafeHandle AcmStreamOpen(SafeHandle hDriver, ref WAVEFORMATEX format, ref WAVEFILTER waveFilter, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            // The driver handle is converted with GetHandleOrZero, where the other SafeHandle
            // overloads here use DangerousGetHandle.
            return AcmStreamOpen(GetHandleOrZero(hDriver), ref format, ref waveFilter, callback, instance, flags);
        }

        /// <summary>
        /// Wrapper around the acmStreamOpen API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757381.aspx</remarks>
        internal static SafeHandle AcmStreamOpen(IntPtr hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            IntPtr phStream;
            // IntPtr.Zero fills the filter slot, so only the two formats describe the conversion.
            MustEqual(acmStreamOpen(out phStream, hDriver, ref sourceFormat, ref destinationFormat, IntPtr.Zero, callback, instance, flags), 0);
            return new SafeAcmStreamHandle(phStream, true);
        }

        /// <summary>
        /// Wrapper around the acmStreamOpen API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757381.aspx</remarks>
        internal static SafeHandle AcmStreamOpen(SafeHandle hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            // This forwards to the IntPtr overload with the same two formats, again converting the
            // driver handle with GetHandleOrZero.
            return AcmStreamOpen(GetHandleOrZero(hDriver), ref sourceFormat, ref destinationFormat, callback, instance, flags);
        }

        #endregion

        #region acmStreamPrepareHeader

        /// <summary>
        /// Wrapper around the acmStreamPrepareHeader API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757384.aspx</remarks>
        internal static void AcmStreamPrepareHeader(IntPtr hStream, ref ACMSTREAMHEADER streamHeader)
        {
            // Prepare the header before AcmStreamConvert and unprepare it with
            // AcmStreamUnprepareHeader afterwards. The prepare flags are 0.
            MustEqual(acmStreamPrepareHeader(hStream, ref streamHeader, 0), 0);
        }

        /// <summary>
        /// Wrapper around the acmStreamPrepareHeader API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757384.aspx</remarks>
        internal static void AcmStreamPrepareHeader(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader)
        {
            AcmStreamPrepareHeader(hStream.DangerousGetHandle(), ref streamHeader);
        }

        #endregion

        #region acmStreamSize

        /// <summary>
        /// Wrapper around the acmStreamSize API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757384.aspx</remarks>
        internal static int AcmStreamSize(IntPtr hStream, int inputSize, ACM_STREAMSIZEF flags)
        {
            int pdwOutputBytes;
            // ACM reports a byte count for inputSize through the out argument, and flags decide
            // how inputSize is read.
            MustEqual(acmStreamSize(hStream, inputSize, out pdwOutputBytes, flags), 0);
            return pdwOutputBytes;
        }

        /// <summary>
        /// Wrapper around the acmStreamSize API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757384.aspx</remarks>
        internal static int AcmStreamSize(SafeHandle hStream, int inputSize, ACM_STREAMSIZEF flags)
        {
            return AcmStreamSize(hStream.DangerousGetHandle(), inputSize, flags);
        }

        #endregion

        #region acmStreamUnprepareHeader

        /// <summary>
        /// Wrapper around the acmStreamUnprepareHeader API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757385.aspx</remarks>
        internal static void AcmStreamUnprepareHeader(IntPtr hStream, ref ACMSTREAMHEADER streamHeader)
        {
            // This is the counterpart of AcmStreamPrepareHeader and takes the same header after
            // conversion. The unprepare flags are 0.
            MustEqual(acmStreamUnprepareHeader(hStream, ref streamHeader, 0), 0);
        }

        /// <summary>
        /// Wrapper around the acmStreamUnprepareHeader API.
        /// </summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/dd757385.aspx</remarks>
        internal static void AcmStreamUnprepareHeader(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader)
        {
            AcmStreamUnprepareHeader(hStream.DangerousGetHandle(), ref streamHeader);
        }

        #endregion
    }
}
