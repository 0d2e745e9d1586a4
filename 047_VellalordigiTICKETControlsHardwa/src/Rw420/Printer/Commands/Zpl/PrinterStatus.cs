/*
 * Parses a printer's comma-separated status reply into a read-only snapshot, and the private
 * constructor means instances come only from TryParse. TryFormatFields first splits the text into
 * fields and rejects replies with 24 or fewer fields. TryParse then fills each property from a
 * fixed field index. The Parse...OrClear helpers signal failure by nulling the shared result
 * through ref, and every later step checks for null, so the first bad field stops parsing and
 * TryParse returns false. Two fields are kept as raw bit sets whose properties decode single bits
 * on demand.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl {
    internal class PrinterStatus {
        /// <summary>
        /// TryFormatFields requires more than this many fields, i.e. at least 25, although the
        /// highest index read is 22.
        /// </summary>
        private const int MAX_INDEX = 24;

        private const int INDEX_COMMUNICATION_SETTINGS = 0;
        private const int INDEX_PAPER_OUT = 1;
        private const int INDEX_PAUSE = 2;
        private const int INDEX_LABEL_LENGTH = 3;
        private const int INDEX_FORMATS_IN_RECEIVE_BUFFER = 4;
        private const int INDEX_RECEIVE_BUFFER_FULL = 5;
        private const int INDEX_COMMUNICATIONS_DIAGNOSTIC_MODE = 6;
        private const int INDEX_PARTIAL_FORMAT = 7;
        /// <summary>
        /// Indices 8 and 13 have no constant and are never read.
        /// </summary>
        private const int INDEX_CORRUPT_RAM = 9;
        private const int INDEX_UNDER_TEMPERATURE = 10;
        private const int INDEX_OVER_TEMPERATURE = 11;        
        private const int INDEX_FUNCTION_SETTINGS = 12;
        private const int INDEX_PRINT_HEAD_UP = 14;
        private const int INDEX_RIBBON_OUT = 15;
        private const int INDEX_THERMAL_TRANSFER_MODE = 16;
        private const int INDEX_PRINT_MODE = 17;
        private const int INDEX_PRINT_WIDTH_MODE = 18;
        private const int INDEX_LABEL_WAITING = 19;
        private const int INDEX_LABELS_REMAINING_IN_BATCH = 20;
        private const int INDEX_FORMAT_WHILE_PRINTING = 21;
        private const int INDEX_GRAPHICS_IN_MEMORY = 22;

        [Flags]
        private enum CommSettingsFlags : short {
            /// <summary>
            /// Bits 0-2 together with bit 8 encode the baud rate, and the other single bits each
            /// select one serial option; e.g. 0x00E6 gives 9600 baud (0x00E6 &amp; 0x0107 = 6),
            /// enabled, even parity, RTS handshake, 7 data bits and two stop bits.
            /// </summary>
            Baud110 = 0x0000,
            Baud300 = 0x0001,
            Baud600 = 0x0002,
            Baud1200 = 0x0003,
            Baud2400 = 0x0004,
            Baud4800 = 0x0005,
            Baud9600 = 0x0006,
            Baud19200 = 0x0007,
            DataBits = 0x0008,
            StopBits = 0x0010,
            Enable = 0x0020,
            Parity = 0x0040,
            Handshake = 0x0080,
            HighSpeedBaudRate    = 0x0100,
            /// <summary>
            /// Has the same value as HighSpeedBaudRate, so GetBaud can carry only one case label
            /// for 0x0100.
            /// </summary>
            Baud28800 = 0x0100,
            Baud38400 = 0x0101,
            Baud57600 = 0x0102,

            BaudMask = 0x0107,
        }
        /// <summary>
        /// Parsed from field 0 as a signed 16-bit number, so a reply above 32767 fails parsing.
        /// </summary>
        private CommSettingsFlags _CommSettings;
        /// <summary>
        /// Each serial property maps a cleared bit to the alternative setting, not to None; e.g. a
        /// cleared Parity bit reports Odd.
        /// </summary>
        public Handshake Handshake {
            get { return (_CommSettings & CommSettingsFlags.Handshake) != 0 ? Handshake.RequestToSend : Handshake.XOnXOff; }
        }
        public Parity Parity {
            get { return (_CommSettings & CommSettingsFlags.Parity) != 0 ? Parity.Even : Parity.Odd; }
        }
        public bool SerialEnabled {
            get { return (_CommSettings & CommSettingsFlags.Enable) != 0 ? true : false; }
        }
        public StopBits StopBits {
            get { return (_CommSettings & CommSettingsFlags.StopBits) != 0 ? StopBits.One : StopBits.Two; }
        }
        public int DataBits {
            get { return (_CommSettings & CommSettingsFlags.DataBits) != 0 ? 8 : 7; }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when the masked bits are 0x0103 to 0x0107, because
        /// only the listed codes are mapped.
        /// </summary>
        public int Baud { get { return GetBaud(_CommSettings); } }
        
        public bool PaperOut { get; private set; }
        public bool Paused { get; private set; }
        public int LabelLengthDots { get; private set; }
        public int FormatsInReceiveBuffer { get; private set; }
        public bool ReceiveBufferFull { get; private set; }
        /// <summary>
        /// A public field, unlike the properties around it, so callers can overwrite it after
        /// parsing.
        /// </summary>
        public bool CommunicationsDiagnosticMode;
        public bool PartialFormatInProgress { get; private set; }
        public bool CorruptRam { get; private set; }
        public bool UnderTemperature { get; private set; }
        public bool OverTemperature { get; private set; }

        [Flags]
        private enum FunctionSettingsFlags : short {
            MediaType = 0x0040,
            SensorProfile = 0x0020,
            CommunicationsDiagnostics = 0x0010,
            PrintMode = 0x0001,
        }
        /// <summary>
        /// Parsed from field 12, and each property reports one bit; e.g. 65 (0x41) means continuous
        /// media and thermal transfer.
        /// </summary>
        private FunctionSettingsFlags _FunctionSettings;
        public bool MediaIsContinuous {
            get { return (_FunctionSettings & FunctionSettingsFlags.MediaType) != 0 ? true : false; }
        }
        public bool SensorProfile {
            get { return (_FunctionSettings & FunctionSettingsFlags.SensorProfile) != 0 ? true : false; }
        }
        public bool CommunicationsDiagnostics {
            get { return (_FunctionSettings & FunctionSettingsFlags.CommunicationsDiagnostics) != 0 ? true : false; }
        }
        public bool IsThermalTransfer {
            get { return (_FunctionSettings & FunctionSettingsFlags.PrintMode) != 0 ? true : false; }
        }

        public bool PrintHeadUp { get; private set; }
        public bool RibbonOut { get; private set; }
        public bool ThermalTransferMode { get; private set; }
        public PrintMode PrintMode { get; private set; }
        public float PrintWidth { get; private set; }
        public bool LabelWaiting { get; private set; }
        public int LabelsRemainingInBatch { get; private set; }
        public bool FormatWhilePrinting { get; private set; }
        public int GraphicsInMemory { get; private set; }

        private PrinterStatus() { }

        /// <summary>
        /// Only the BaudMask bits are compared, so option bits such as parity or handshake never
        /// change the rate.
        /// </summary>
        private static int GetBaud(CommSettingsFlags commSettingsFlags) {
            int baudRate;
            switch (commSettingsFlags & CommSettingsFlags.BaudMask) {
                case CommSettingsFlags.Baud110:     baudRate =  110;    break;
                case CommSettingsFlags.Baud300:     baudRate =  300;    break;
                case CommSettingsFlags.Baud600:     baudRate =  600;    break;
                case CommSettingsFlags.Baud1200:    baudRate = 1200;    break;
                case CommSettingsFlags.Baud2400:    baudRate = 2400;    break;
                case CommSettingsFlags.Baud4800:    baudRate = 4800;    break;
                case CommSettingsFlags.Baud9600:    baudRate = 9600;    break;
                case CommSettingsFlags.Baud19200:   baudRate = 19200;   break;
                case CommSettingsFlags.HighSpeedBaudRate:
                                                    baudRate = 28800;   break;
                case CommSettingsFlags.Baud38400:   baudRate = 38400;   break;
                case CommSettingsFlags.Baud57600:   baudRate = 57600;   break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return baudRate;
        }

        /// <summary>
        /// Anything other than exactly "0" or "1", including an empty field, nulls the caller's
        /// result; the false return is then discarded because the caller checks result before its
        /// next step.
        /// </summary>
        private static bool ParseBoolOrClear(string value, ref PrinterStatus settings) {
            bool returnValue = false;
            switch (value) {
                case "0":
                    break;
                case "1":
                    returnValue = true;
                    break;
                default:
                    settings = null;
                    break;
            }
            return returnValue;
        }
        /// <summary>
        /// On failure TryParse leaves number at 0, but the cleared result means that value is never
        /// used.
        /// </summary>
        private static int ParseIntOrClear(string value, ref PrinterStatus settings) {
            int number;
            if (!Int32.TryParse(value, out number)) {
                settings = null;
            }
            return number;
        }
        private static Int16 ParseShortOrClear(string value, ref PrinterStatus settings) {
            Int16 number;
            if (!Int16.TryParse(value, out number)) {
                settings = null;
            }
            return number;
        }

        /// <summary>
        /// A comma or the 0x03 character ends a field, and any character below 32 or above 126 is
        /// dropped, so line breaks and other control bytes vanish. For example, 1,0 followed by
        /// 0x03 yields "1" and "0". Text after the last separator is never added as a field.
        /// </summary>
        private static bool TryFormatFields(string value, out IList<string> result) {
            result = null;
            if (value != null) {
                result = new List<string>();

                StringBuilder field = new StringBuilder();
                foreach (char character in value) {
                    switch (character) {
                        case (char)0x03:
                        case ',':
                            result.Add(field.ToString());
                            field.Length = 0;
                            break;
                        default:
                            if ((character < 32) || (126 < character)) {
                                // ignore restricted and extended characters
                            } else {
                                field.Append(character);
                            }
                            break;
                    }
                }
            }
            // True only when at least 25 fields were collected, which also guarantees that every
            // index TryParse reads exists.
            return result != null && result.Count > MAX_INDEX;
        }
        /// <summary>
        /// Returns false with a null result for null input, for a reply with too few fields, or at
        /// the first field that fails its parser; fields after a failure are not examined.
        /// </summary>
        public static bool TryParse(string value, out PrinterStatus result) {
            result = null;
            IList<string> fields;
            if (value != null && TryFormatFields(value, out fields)) {
                // Created before parsing so the helpers have an object to clear, and returned only
                // if no helper nulls it.
                result = new PrinterStatus();    // tentative result
                result._CommSettings = (CommSettingsFlags)ParseShortOrClear(fields[INDEX_COMMUNICATION_SETTINGS], ref result);
                if (result != null) { result.PaperOut = ParseBoolOrClear(fields[INDEX_PAPER_OUT], ref result); }
                if (result != null) { result.Paused = ParseBoolOrClear(fields[INDEX_PAUSE], ref result); }
                if (result != null) { result.LabelLengthDots = ParseIntOrClear(fields[INDEX_LABEL_LENGTH], ref result); }
                if (result != null) { result.FormatsInReceiveBuffer = ParseIntOrClear(fields[INDEX_FORMATS_IN_RECEIVE_BUFFER], ref result); }
                if (result != null) { result.ReceiveBufferFull = ParseBoolOrClear(fields[INDEX_RECEIVE_BUFFER_FULL], ref result); }
                if (result != null) { result.CommunicationsDiagnosticMode = ParseBoolOrClear(fields[INDEX_COMMUNICATIONS_DIAGNOSTIC_MODE], ref result); }
                if (result != null) { result.PartialFormatInProgress = ParseBoolOrClear(fields[INDEX_PARTIAL_FORMAT], ref result); }
                if (result != null) { result.CorruptRam = ParseBoolOrClear(fields[INDEX_CORRUPT_RAM], ref result); }
                if (result != null) { result.UnderTemperature = ParseBoolOrClear(fields[INDEX_UNDER_TEMPERATURE], ref result); }
                if (result != null) { result.OverTemperature = ParseBoolOrClear(fields[INDEX_OVER_TEMPERATURE], ref result); }
                if (result != null) { result._CommSettings = (CommSettingsFlags)ParseShortOrClear(fields[INDEX_COMMUNICATION_SETTINGS], ref result); }
                if (result != null) { result._FunctionSettings = (FunctionSettingsFlags)ParseShortOrClear(fields[INDEX_FUNCTION_SETTINGS], ref result); }
                if (result != null) { result.PrintHeadUp = ParseBoolOrClear(fields[INDEX_PRINT_HEAD_UP], ref result); }
                if (result != null) { result.RibbonOut = ParseBoolOrClear(fields[INDEX_RIBBON_OUT], ref result); }
                if (result != null) { result.ThermalTransferMode = ParseBoolOrClear(fields[INDEX_THERMAL_TRANSFER_MODE], ref result); }
                if (result != null) {
                    // Only the first character is read: 'K' gives CUTTER, a digit is cast by its
                    // numeric value (e.g. '3' gives (PrintMode)3), and anything else gives
                    // TEAR_OFF.
                    char printModeCharacter = fields[INDEX_PRINT_MODE][0];
                    result.PrintMode = printModeCharacter == 'K' ? PrintMode.CUTTER :
                                       ('0' <= printModeCharacter && printModeCharacter <= '9') ? (PrintMode)(printModeCharacter - '0') : PrintMode.TEAR_OFF;
                }
                if (result != null) {
                    // Any other first character leaves the width as NaN instead of failing the
                    // parse.
                    result.PrintWidth = fields[INDEX_PRINT_WIDTH_MODE][0] == '6' ? 4.41f : float.NaN;
                    // '6' means 4.41 inches.
                }
                if (result != null) { result.LabelWaiting = ParseBoolOrClear(fields[INDEX_LABEL_WAITING], ref result); }
                if (result != null) { result.LabelsRemainingInBatch = ParseIntOrClear(fields[INDEX_LABELS_REMAINING_IN_BATCH], ref result); }
                if (result != null) { result.FormatWhilePrinting = ParseBoolOrClear(fields[INDEX_FORMAT_WHILE_PRINTING], ref result); }
                // Field 22 is the last one read; later fields only count toward the minimum.
                if (result != null) { result.GraphicsInMemory = ParseIntOrClear(fields[INDEX_GRAPHICS_IN_MEMORY], ref result); }
            }
            return result != null;
        }
    }
}
