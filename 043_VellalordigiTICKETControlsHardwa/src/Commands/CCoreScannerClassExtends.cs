/*
 * Adds extension methods that drive the CoreScanner COM object by sending numbered commands with
 * XML argument strings. Most methods wrap the scanner ID as an <arg-int> element and hand it to
 * ExecuteCommand. ExecuteCommand encloses all arguments in <inArgs><cmdArgs>, calls ExecCommand,
 * and turns a nonzero status into an InvalidOperationException whose text comes from
 * GetDescription. Attribute commands add an <arg-xml> element built by one of the
 * FormatAttributeList overloads. TryOpen, TryClose and TryExecuteCommand report a failed call as
 * false instead, and GetScannersInformation returns null on any failure after turning the scanner
 * listing into CoreScannerInfo objects via MetaDataParser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal static class CCoreScannerClassExtends
    {
        private const string COMMAND_TEXT_FORMAT = @"<inArgs><cmdArgs><arg-int>{0}</arg-int><arg-int>{1}</arg-int></cmdArgs></inArgs>";
        /// <summary>
        /// Template for one integer argument; FormatIntArg fills {0} with a single value or a
        /// comma-separated list.
        /// </summary>
        private const string INT_ARG_FORMAT = @"<arg-int>{0}</arg-int>";

        /// <summary>
        /// Like the other single-ID commands below, this sends its opcode with only the scanner ID,
        /// so scanner 3 gives the input
        /// &lt;inArgs&gt;&lt;cmdArgs&gt;&lt;arg-int&gt;3&lt;/arg-int&gt;&lt;/cmdArgs&gt;&lt;/inArgs&gt;.
        /// A nonzero status throws from ExecuteCommand, and on success the output XML is dropped.
        /// </summary>
        public static void AbortMacroPdf(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.ABORT_MACROPDF, FormatIntArg(scannerId));
        }

        public static void AbortUpdateFirmware(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.ABORT_UPDATE_FIRMWARE, FormatIntArg(scannerId));
        }

        public static void AimOff(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_AIM_OFF, FormatIntArg(scannerId));
        }

        public static void AimOn(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_AIM_ON, FormatIntArg(scannerId));
        }

        public static void CaptureBarcode(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_CAPTURE_BARCODE, FormatIntArg(scannerId));
        }

        public static void CaptureImage(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_CAPTURE_IMAGE, FormatIntArg(scannerId));
        }

        public static void CaptureVideo(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_CAPTURE_VIDEO, FormatIntArg(scannerId));
        }

        public static void ClaimDevice(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.CLAIM_DEVICE, FormatIntArg(scannerId));
        }

        public static void Disable(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_SCAN_DISABLE, FormatIntArg(scannerId));
        }

        public static void Enable(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_SCAN_ENABLE, FormatIntArg(scannerId));
        }

        /// <summary>Executes a command using the scanner API via the .NET interface.</summary>
        public static string ExecuteCommand(this CoreScanner.CCoreScannerClass source, CommandCode command, params string[] args)
        {
            int status;
            string outXml;

            // Arguments are concatenated in the order given, so callers pass the scanner ID first
            // and any attribute list second. A null or empty args yields an empty input string
            // rather than an empty <inArgs> wrapper.
            string inXml = FormatArgs(args);
            // The opcode is sent as its integer value from CommandCode. inXml is passed by ref, so
            // the error message below shows it as it stands after the call.
            source.ExecCommand((int)command, ref inXml, out outXml, out status);

            // Zero is the only success status. Any other value is cast to ScannerStatus for its
            // description, and inXml appears in the text only for the statuses whose message
            // embeds the input.
            if (status != 0)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to execute scanner command '{0}'. {1}", command, GetDescription((ScannerStatus)status, inXml)));
            }

            // This is the raw response XML: the void wrappers discard it and the Get methods
            // return it unparsed.
            return outXml;
        }

        public static void FlushMacroPdf(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.FLUSH_MACROPDF, FormatIntArg(scannerId));
        }

        /// <summary>
        /// Joins the already formatted argument elements with no separator, so
        /// '&lt;arg-int&gt;1&lt;/arg-int&gt;' and an '&lt;arg-xml&gt;' element become one
        /// &lt;cmdArgs&gt; body. args is null when GetVersion passes null.
        /// </summary>
        private static string FormatArgs(params string[] args)
        {
            string xmlArgs = String.Empty;

            if (args != null && args.Length > 0)
            {
                xmlArgs = String.Format("<inArgs><cmdArgs>{0}</cmdArgs></inArgs>", String.Join(String.Empty, args));
            }

            return xmlArgs;
        }

        /// <summary>
        /// Builds one &lt;attribute&gt; element per ScannerAttribute by joining with
        /// '&lt;/attribute&gt;&lt;attribute&gt;' inside a single outer pair, so two attributes give
        /// &lt;attribute&gt;first&lt;/attribute&gt;&lt;attribute&gt;second&lt;/attribute&gt;. An
        /// empty sequence still yields one empty &lt;attribute&gt;&lt;/attribute&gt;. Id, DataType
        /// and Value are written as their formatted text.
        /// </summary>
        private static string FormatAttributeList(IEnumerable<ScannerAttribute> attributes)
        {
            return String.Format("<arg-xml><attrib_list><attribute>{0}</attribute></attrib_list></arg-xml>", String.Join("</attribute><attribute>", attributes.Select(x => String.Format("<id>{0}</id><datatype>{1}</datatype><value>{2}</value>", x.Id, x.DataType, x.Value)).ToArray()));
        }

        /// <summary>
        /// Unlike the overload above, IDs go into &lt;attrib_list&gt; as a plain comma-separated
        /// list: {1, 2, 3} gives
        /// &lt;arg-xml&gt;&lt;attrib_list&gt;1,2,3&lt;/attrib_list&gt;&lt;/arg-xml&gt;. A null
        /// sequence throws from Select.
        /// </summary>
        private static string FormatAttributeList(IEnumerable<Int32> attributeIds)
        {
            return String.Format("<arg-xml><attrib_list>{0}</attrib_list></arg-xml>", String.Join(",", attributeIds.Select(x => x.ToString()).ToArray()));
        }

        /// <summary>
        /// Puts all values into a single &lt;arg-int&gt;, comma-separated, so {1, 3} gives
        /// &lt;arg-int&gt;1,3&lt;/arg-int&gt;. The invariant culture applies only to the outer
        /// format, since each number is already text.
        /// </summary>
        private static string FormatIntArg(IEnumerable<Int32> args)
        {
            return string.Format(CultureInfo.InvariantCulture, INT_ARG_FORMAT, String.Join(",", args.Select(x => x.ToString()).ToArray()));
        }

        /// <summary>
        /// Single-value form: 5 gives &lt;arg-int&gt;5&lt;/arg-int&gt;.
        /// </summary>
        private static string FormatIntArg(Int32 arg)
        {
            return FormatIntArg(new[] { arg });
        }

        /// <summary>
        /// Returns the RSM_ATTR_GETALL response XML as is; nothing here parses it.
        /// </summary>
        public static string GetAllAttributes(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            string output = ExecuteCommand(source, CommandCode.RSM_ATTR_GETALL, FormatIntArg(scannerId));

            return output;
        }

        /// <summary>
        /// Sends the scanner ID and then the requested IDs as a comma list: scanner 1 with IDs {1,
        /// 2} gives
        /// &lt;arg-int&gt;1&lt;/arg-int&gt;&lt;arg-xml&gt;&lt;attrib_list&gt;1,2&lt;/attrib_list&gt;&lt;/arg-xml&gt;.
        /// </summary>
        public static string GetAttributes(this CoreScanner.CCoreScannerClass source, Int32 scannerId, Int32[] attributeIds)
        {
            string output = ExecuteCommand(source, CommandCode.RSM_ATTR_GET, FormatIntArg(scannerId), FormatAttributeList(attributeIds));

            return output;
        }

        /// <summary>
        /// Maps a status to message text. input is embedded only for the duplicate-ID,
        /// invalid-event-ID, invalid-argument and malformed-XML cases, so for other statuses its
        /// value does not matter. A value with no case falls to default, which prints the enum
        /// value, or its number when the value is undefined.
        /// </summary>
        public static string GetDescription(this ScannerStatus value, string input)
        {
            string result;

            switch (value)
            {
                case ScannerStatus.Success:
                    result = "Generic success";
                    break;

                case ScannerStatus.Failed:
                    result = "Generic Failure";
                    break;

                case ScannerStatus.Locked:
                    result = "Device is locked by another application";
                    break;

                case ScannerStatus.InvalidAppHandle:
                    result = "Invalid application handle. Reserved parameter. Value is zero.";
                    break;

                case ScannerStatus.CommLibUnavailable:
                    result = "Required Comm Lib is unavailable to support the requested Type";
                    break;

                case ScannerStatus.NullBufferPointer:
                    result = "Null buffer pointer";
                    break;

                case ScannerStatus.InvalidBufferPointer:
                    result = "Invalid buffer pointer";
                    break;

                case ScannerStatus.IncorrectBufferSize:
                    result = "Incorrect buffer size";
                    break;

                case ScannerStatus.DuplicateTypes:
                    result = String.Format(CultureInfo.InvariantCulture, "Requested Type IDs '{0}' are duplicated", input);
                    break;

                case ScannerStatus.IncorrectNumberOfTypes:
                    result = "Incorrect value for number of types";
                    break;

                case ScannerStatus.InvalidArgument:
                    result = String.Format(CultureInfo.InvariantCulture, "Invalid argument '{0}'", input);
                    break;

                case ScannerStatus.InvalidScannerId:
                    result = "Invalid scanner ID";
                    break;

                case ScannerStatus.IncorrectNumberOfEvents:
                    result = "Incorrect value for number of Event IDs";
                    break;

                case ScannerStatus.DuplicateEventId:
                    result = String.Format(CultureInfo.InvariantCulture, "Event IDs '{0}' are duplicated", input);
                    break;

                case ScannerStatus.InvalidEventId:
                    result = String.Format(CultureInfo.InvariantCulture, "Invalid value for Event ID: '{0}'", input);
                    break;

                case ScannerStatus.DeviceUnavailable:
                    result = "Required device is unavailable";
                    break;

                case ScannerStatus.InvalidOpCode:
                    result = "Op code is invalid";
                    break;

                case ScannerStatus.InvalidType:
                    result = "Invalid value for Type";
                    break;

                case ScannerStatus.AsyncNotSupported:
                    result = "Opcode does not support asynchronous method";
                    break;

                case ScannerStatus.OpCodeNotSupported:
                    result = "Device does not support the op code";
                    break;

                case ScannerStatus.OperationFailed:
                    result = "Operation failed in device";
                    break;

                case ScannerStatus.RequestFailed:
                    result = "Request failed in CoreScanner";
                    break;

                case ScannerStatus.AlreadyOpened:
                    result = "CoreScanner is already opened";
                    break;

                case ScannerStatus.AlreadyClosed:
                    result = "CoreScanner is already closed";
                    break;

                case ScannerStatus.Closed:
                    result = "CoreScanner is closed";
                    break;

                case ScannerStatus.InvalidInXml:
                    result = string.Format(CultureInfo.InvariantCulture, "Malformed input XML '{0}'", input);
                    break;

                case ScannerStatus.XmlReaderNotCreated:
                    result = "XML Reader could not be instantiated";
                    break;

                case ScannerStatus.XmlReaderInputNotSet:
                    result = "Input for XML Reader could not be set";
                    break;

                case ScannerStatus.XmlReaderPropertyNotSet:
                    result = "XML Reader property could not be set";
                    break;

                case ScannerStatus.XmlWriterNotCreated:
                    result = "XML Writer could not be instantiated";
                    break;

                case ScannerStatus.XmlWriterOutputNotSet:
                    result = "Output for XML Writer could not be set";
                    break;

                case ScannerStatus.XmlWriterPropertyNotSet:
                    result = "XML Writer property could not be set";
                    break;

                case ScannerStatus.CantReadXmlElement:
                    result = "Cannot read element from XML input";
                    break;

                case ScannerStatus.InvalidArgumentInXml:
                    result = String.Format(CultureInfo.InvariantCulture, "Arguments in input XML are not valid '{0}'", input);
                    break;

                case ScannerStatus.WriteXmlFail:
                    result = "Write to XML output string failed";
                    break;

                case ScannerStatus.InXmlExceedLength:
                    result = "Input XML exceed length";
                    break;

                case ScannerStatus.ExceedBufferLength:
                    result = "buffer length for type exceeded";
                    break;

                case ScannerStatus.NullPointer:
                    result = "Null pointer";
                    break;

                case ScannerStatus.DuplicateClient:
                    result = "Cannot add a duplicate client";
                    break;

                case ScannerStatus.InvalidDatFile:
                    result = "Invalid firmware file";
                    break;

                case ScannerStatus.UpdateFailedInScanner:
                    result = "FW Update failed in scanner";
                    break;

                case ScannerStatus.ReadFailedDatFile:
                    result = "Failed to read DAT file";
                    break;

                case ScannerStatus.UpdateInProgress:
                    result = "Firmware Update is in progress (cannot proceed another FW Update or another command)";
                    break;

                case ScannerStatus.UpdateAlreadyAborted:
                    result = "Firmware update is already aborted";
                    break;

                case ScannerStatus.UpdateAborted:
                    result = "FW Update aborted";
                    break;

                case ScannerStatus.ScannerDettached:
                    result = "Scanner is disconnected while updating firmware";
                    break;

                case ScannerStatus.SoftwareComponentResident:
                    result = "The software component is already resident in the scanner";
                    break;

                default:
                    result = String.Format(CultureInfo.InvariantCulture, "Unrecognized scanner status '{0}'", value);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same argument layout as GetAttributes but sent as RSM_ATTR_GETNEXT; the response XML is
        /// returned unparsed.
        /// </summary>
        public static string GetNextAttribute(this CoreScanner.CCoreScannerClass source, Int32 scannerId, Int32[] attributeIds)
        {
            string output = ExecuteCommand(source, CommandCode.RSM_ATTR_GETNEXT, FormatIntArg(scannerId), FormatAttributeList(attributeIds));

            return output;
        }

        public static IEnumerable<CoreScannerInfo> GetScannersInformation([NotNull] this CoreScanner.CCoreScannerClass source)
        {
            // A null source throws before the try block and is the only failure that escapes;
            // every failure inside the try becomes a null result.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            IEnumerable<CoreScannerInfo> result;

            try
            {
                Int16 numberOfScanners;
                // The ID buffer holds up to 255 entries for the call to fill. The result is built
                // from the inSchema XML alone, and the returned count and IDs are not read here.
                Int32[] scannerIdList = new Int32[255];
                string inSchema;
                int status;

                source.GetScanners(out numberOfScanners, scannerIdList, out inSchema, out status);

                // A nonzero status or unparsable XML throws here only to reach the catch below.
                if (status != 0)
                {
                    throw new InvalidOperationException("Call to GetScanners in the Motorola scanner API failed.");
                }

                CoreScannerInfo[] scannerInInformation;

                if (!MetaDataParser.TryParseScanners(inSchema, out scannerInInformation))
                {
                    throw new System.IO.InvalidDataException("Unable to parse information returned from GetScanners by the Motorola scanner API");
                }

                result = scannerInInformation;
            }
            catch
            {
                // Callers get null alike for COM exceptions, a nonzero status and parse errors,
                // with nothing logged at this level. A listing with no scanner elements gives an
                // empty result, not null.
                result = null;
            }

            return result;
        }

        /// <summary>Gets the version of the scanner SDK (MSI).</summary>
        public static string GetVersion(this CoreScanner.CCoreScannerClass source)
        {
            // Passing null makes args itself null, so FormatArgs sends an empty input string; the
            // version comes back in the response XML.
            return ExecuteCommand(source, CommandCode.GET_VERSION, null);
        }

        /// <summary>
        /// PullTrigger and ReleaseTrigger send separate opcodes with the same single-ID argument;
        /// nothing here pairs one with the other.
        /// </summary>
        public static void PullTrigger(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_PULL_TRIGGER, FormatIntArg(scannerId));
        }

        public static void Reboot(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.REBOOT_SCANNER, FormatIntArg(scannerId));
        }

        /// <summary>Registers the specified event types.</summary>
        public static void RegisterForEvents([NotNull] this CoreScanner.CCoreScannerClass source, [NotNull] IEnumerable<SubscriptionType> types)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            // The sequence is materialized once, so the count and the list come from the same
            // snapshot. An empty list throws ArgumentOutOfRangeException before any call.
            SubscriptionType[] typeList = types.ToArray();

            if (typeList.Length == 0)
            {
                throw new ArgumentOutOfRangeException("types");
            }

            // Arguments are the count, then the values comma-joined, so two types with values 1
            // and 2 give <arg-int>2</arg-int><arg-int>1,2</arg-int>.
            ExecuteCommand(source, CommandCode.REGISTER_FOR_EVENTS, FormatIntArg(typeList.Length), FormatIntArg(typeList.Select(x => (Int32)x)));
        }

        /// <summary>Drops its claim on scanner after the scan.</summary>
        ///<remarks>Only one application can claim a device at any given time.</remarks>
        public static void ReleaseDevice(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.RELEASE_DEVICE, FormatIntArg(scannerId));
        }

        public static void ReleaseTrigger(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.DEVICE_RELEASE_TRIGGER, FormatIntArg(scannerId));
        }

        /// <summary>
        /// Sends only the scanner ID; unlike SetParameters it carries no attribute list.
        /// </summary>
        public static void SetParameterDefaults(this CoreScanner.CCoreScannerClass source, Int32 scannerId)
        {
            ExecuteCommand(source, CommandCode.SET_PARAMETER_DEFAULTS, FormatIntArg(scannerId));
        }

        public static void SetParameters(this CoreScanner.CCoreScannerClass source, Int32 scannerId, [NotNull] ScannerAttribute[] attributes)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            // Input is the ID followed by an attribute list of the form
            // <arg-xml><attrib_list><attribute><id>…</id><datatype>…</datatype><value>…</value></attribute></attrib_list></arg-xml>.
            ExecuteCommand(source, CommandCode.DEVICE_SET_PARAMETERS, FormatIntArg(scannerId), FormatAttributeList(attributes));
        }

        public static void SetParametersPersistance([NotNull] this CoreScanner.CCoreScannerClass source, Int32 scannerId, [NotNull] ScannerAttribute[] attributes)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            // Same argument layout as SetParameters, sent under SET_PARAMETER_PERSISTANCE.
            ExecuteCommand(source, CommandCode.SET_PARAMETER_PERSISTANCE, FormatIntArg(scannerId), FormatAttributeList(attributes));
        }

        /// <summary>Unregister all the  drivers loaded by scanner SDK and frees all the  memory.</summary>
        public static bool TryClose([NotNull] this CoreScanner.CCoreScannerClass source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int status;

            // The first argument is 0, matching the reserved application handle that the
            // InvalidAppHandle text describes as zero. A nonzero status gives false rather than an
            // exception.
            source.Close(0, out status);

            return status == 0;
        }

        /// <summary>This function sends a command to the scanner.</summary>
        /// <param name="source">The instance of the <see cref="CoreScanner.CCoreScannerClass"/> on which the command will be executed.</param>
        /// <param name="command">The command to execute.</param>
        /// <param name="args">An optional set of parameters to associated with the command.</param>
        /// <param name="result">Contains the response from executing the command.</param>
        /// <returns>True if the method was successful; otherwise false.</returns>
        public static bool TryExecuteCommand([NotNull] this CoreScanner.CCoreScannerClass source, CommandCode command, string args, out string result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int status;

            try
            {
                // args reaches ExecCommand as given, not through FormatArgs, so the caller
                // supplies the complete <inArgs> XML; result receives the raw response.
                source.ExecCommand((int)command, ref args, out result, out status);
            }
            catch (Exception exception)
            {
                // Any exception from the COM call is logged as inconsequential and recorded as
                // status 1, so the method returns false with a null result.
                result = null;
                status = 1;

                exception.Handle(ErrorImportance.Inconsequential);
            }

            return status == 0;
        }

        /// <summary>Initialize the vendor imager driver and Make the driver in stream mode to receive barcode / image / video data events.</summary>
        public static bool TryOpen([NotNull] this CoreScanner.CCoreScannerClass source, IEnumerable<ScannerType> types)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Stays false without calling Open when types is null or empty.
            bool success = false;

            if (types != null)
            {
                ScannerType[] typeList = types.ToArray();

                if (typeList.Length > 0)
                {
                    int status;

                    // 0 is passed as the reserved first argument, as in TryClose, followed by the
                    // types and their count cast to short.
                    source.Open(0, typeList, (short)typeList.Length, out status);

                    success = status == 0;
                }
            }

            return success;
        }

        /// <summary>Clears requested event registrations.</summary>
        public static void UnregisterForEvents([NotNull] this CoreScanner.CCoreScannerClass source, [NotNull] IEnumerable<SubscriptionType> types)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            // Mirrors RegisterForEvents: the same null and empty checks and the same
            // count-then-list arguments, sent as UNREGISTER_FOR_EVENTS.
            SubscriptionType[] typeList = types.ToArray();

            if (typeList.Length == 0)
            {
                throw new ArgumentOutOfRangeException("types");
            }

            ExecuteCommand(source, CommandCode.UNREGISTER_FOR_EVENTS, FormatIntArg(typeList.Length), FormatIntArg(typeList.Select(x => (Int32)x)));
        }
    }
}
