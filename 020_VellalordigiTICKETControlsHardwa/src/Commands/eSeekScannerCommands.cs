namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands
{
    using System;
    using System.Text;
    using Utilities;

    /// <summary>
    /// Holds the text commands the scanner understands, plus helpers to read and remove the
    /// code-type prefix on scanned data.
    /// </summary>
    internal static class eSeekScannerCommands
    {
        #region COMMANDS

        #region Constants

        /// <summary>
        /// The default baud rate.
        /// </summary>
        public const int DEFAULT_BAUD_RATE = 9600;

        /// <summary>
        /// The default data bits.
        /// </summary>
        public const int DEFAULT_DATA_BITS = 8;

        /// <summary>
        /// The get model.
        /// </summary>
        public const String GET_MODEL = "<FINGER:>";  // Indicate the firmware version of the scanner as M100, or M200/250.

        /// <summary>
        /// The get serial number.
        /// </summary>
        public const String GET_SERIAL_NUMBER = "<SERIAL:>"; // Report the scanner C3 and D3.

        /// <summary>
        /// The get settings.
        /// </summary>
        public const String GET_SETTINGS = "<SETPAR:>";

        /// <summary>
        /// The ping.
        /// </summary>
        public const String PING = "<TXPING:>";

        // TIP: prefix can not start with "?", still not support ]T, ]v, ]i, ]y

        /// <summary>
        /// The set add code identifier off.
        /// </summary>
        public const String SET_ADD_CODE_IDENTIFIER_OFF = "<PRECID=0>"; // Default OFF

        /// <summary>
        /// The set add code identifier on.
        /// </summary>
        public const String SET_ADD_CODE_IDENTIFIER_ON = "<PRECID=1>"; // Default OFF

        /// <summary>
        /// The set add cr to suffix off.
        /// </summary>
        public const String SET_ADD_CR_TO_SUFFIX_OFF = "<SUFFCR=0>"; // Default ON

        /// <summary>
        /// The set add cr to suffix on.
        /// </summary>
        public const String SET_ADD_CR_TO_SUFFIX_ON = "<SUFFCR=1>"; // Default ON

        /// <summary>
        /// The set code 128 off.
        /// </summary>
        public const String SET_CODE128_OFF = "<CD128E=0>"; // Default ON

        /// <summary>
        /// The set code 128 on.
        /// </summary>
        public const String SET_CODE128_ON = "<CD128E=1>";  // Default ON

        /// <summary>
        /// The set code 39 off.
        /// </summary>
        public const String SET_CODE39_OFF = "<CD39EN=0>"; // Default ON

        /// <summary>
        /// The set code 39 on.
        /// </summary>
        public const String SET_CODE39_ON = "<CD39EN=1>"; // Default ON

        /// <summary>
        /// The set code 39 start stop char hide.
        /// </summary>
        public const String SET_CODE39_START_STOP_CHAR_HIDE = "<CD39SS=0>"; // Default OFF

        /// <summary>
        /// The set code 39 start stop char show.
        /// </summary>
        public const String SET_CODE39_START_STOP_CHAR_SHOW = "<CD39SS=1>"; // Default OFF

        /// <summary>
        /// The set factory default.
        /// </summary>
        public const String SET_FACTORY_DEFAULT = "<FACDEF=1>";

        /// <summary>
        /// The set longitudinal redundancy check character off.
        /// </summary>
        public const String SET_LONGITUDINAL_REDUNDANCY_CHECK_CHARACTER_OFF = "<MAGLRC=0>"; // Default ON

        /// <summary>
        /// The set longitudinal redundancy check character on.
        /// </summary>
        public const String SET_LONGITUDINAL_REDUNDANCY_CHECK_CHARACTER_ON = "<MAGLRC=1>"; // Default ON

        /// <summary>
        /// The set mag raw data output off.
        /// </summary>
        public const String SET_MAG_RAW_DATA_OUTPUT_OFF = "<MAGRAW=0>"; // Default OFF

        /// <summary>
        /// The set mag raw data output on.
        /// </summary>
        public const String SET_MAG_RAW_DATA_OUTPUT_ON = "<MAGRAW=1>"; // Default OFF

        /// <summary>
        /// The set mag track 1 disabled.
        /// </summary>
        public const String SET_MAG_TRACK1_OFF = "<MAG1EN=0>"; // Default ON

        /// <summary>
        /// The set mag track 1 enabled.
        /// </summary>
        public const String SET_MAG_TRACK1_ON = "<MAG1EN=1>"; // Default ON

        /// <summary>
        /// The set mag track 2 disabled.
        /// </summary>
        public const String SET_MAG_TRACK2_OFF = "<MAG2EN=0>"; // Default ON

        /// <summary>
        /// The set mag track 2 enabled.
        /// </summary>
        public const String SET_MAG_TRACK2_ON = "<MAG2EN=1>"; // Default ON

        /// <summary>
        /// The set mag track 3 disabled.
        /// </summary>
        public const String SET_MAG_TRACK3_OFF = "<MAG3EN=0>"; // Default OFF

        /// <summary>
        /// The set mag track 3 enabled.
        /// </summary>
        public const String SET_MAG_TRACK3_ON = "<MAG3EN=1>"; // Default OFF

        /// <summary>
        /// The set no read message off.
        /// </summary>
        public const String SET_NO_READ_MESSAGE_OFF = "<NOREAD=0>";

        /// <summary>
        /// The set no read message on.
        /// </summary>
        public const String SET_NO_READ_MESSAGE_ON = "<NOREAD=1>";

        /// <summary>
        /// The set parameter beeps disabled.
        /// </summary>
        public const String SET_PARAMETER_BEEPS_OFF = "<SPPARA=0>"; // Default OFF

        /// <summary>
        /// The set parameter beeps enabled.
        /// </summary>
        public const String SET_PARAMETER_BEEPS_ON = "<SPPARA=1>"; // Default OFF

        /// <summary>
        /// The set pdf417 off.
        /// </summary>
        public const String SET_PDF417_OFF = "<PDF417=0>";

        /// <summary>
        /// The set pdf417 on.
        /// </summary>
        public const String SET_PDF417_ON = "<PDF417=1>";

        /// <summary>
        /// The set power saving mode off.
        /// </summary>
        public const String SET_POWER_SAVING_MODE_OFF = "<POWSET=0>"; // Default OFF

        /// <summary>
        /// The set power saving mode on.
        /// </summary>
        public const String SET_POWER_SAVING_MODE_ON = "<POWSET=1>"; // Default OFF

        /// <summary>
        /// The set power up beeps disabled.
        /// </summary>
        public const String SET_POWER_UP_BEEPS_OFF = "<SPPOWB=0>"; // Default OFF

        /// <summary>
        /// The set power up beeps enabled.
        /// </summary>
        public const String SET_POWER_UP_BEEPS_ON = "<SPPOWB=1>"; // Default OFF

        /// <summary>
        /// The set rs232 character delay ms format.
        /// </summary>
        public const String SET_RS232_CHARACTER_DELAY_MS_FORMAT = "<RSDELY={0:0000}>";

        /// <summary>
        /// The set rs232 data bits 7.
        /// </summary>
        public const String SET_RS232_DATA_BITS7 = "<RSBITS=7>";

        /// <summary>
        /// The set rs232 data bits 8.
        /// </summary>
        public const String SET_RS232_DATA_BITS8 = "<RSBITS=8>";

        //TIP: # indicates more hardware responses

        /// <summary>
        /// The set rs232 hardware baud rate format.
        /// </summary>
        public const String SET_RS232_HARDWARE_BAUD_RATE_FORMAT = "<RSBAUD={0}>";

        /// <summary>
        /// The set rs232 hardware flow control off.
        /// </summary>
        public const String SET_RS232_HARDWARE_FLOW_CONTROL_OFF = "<RSCTSE=0>"; // Default OFF

        /// <summary>
        /// The set rs232 hardware flow control on.
        /// </summary>
        public const String SET_RS232_HARDWARE_FLOW_CONTROL_ON = "<RSCTSE=1>"; // Default OFF

        /// <summary>
        /// The set rs232 parity even.
        /// </summary>
        public const String SET_RS232_PARITY_EVEN = "<RSPRTY=EVEN>";

        /// <summary>
        /// The set rs232 parity none.
        /// </summary>
        public const String SET_RS232_PARITY_NONE = "<RSPRTY=NONE>";

        /// <summary>
        /// The set rs232 parity odd.
        /// </summary>
        public const String SET_RS232_PARITY_ODD = "<RSPRTY=ODD>";

        /// <summary>
        /// The set rs232 stop bits 1.
        /// </summary>
        public const String SET_RS232_STOP_BITS_1 = "<RSSTOP=1>";

        /// <summary>
        /// The set rs232 stop bits 2.
        /// </summary>
        public const String SET_RS232_STOP_BITS_2 = "<RSSTOP=2>";

        /// <summary>
        /// The set speaker volume high.
        /// </summary>
        public const String SET_SPEAKER_VOLUME_HIGH = "<SPVOLU=HIGH>";

        /// <summary>
        /// The set speaker volume low.
        /// </summary>
        public const String SET_SPEAKER_VOLUME_LOW = "<SPVOLU=LOW>";

        /// <summary>
        /// The set speaker volume medium.
        /// </summary>
        public const String SET_SPEAKER_VOLUME_MEDIUM = "<SPVOLU=MEDIUM>";

        /// <summary>
        /// The set speaker volume off.
        /// </summary>
        public const String SET_SPEAKER_VOLUME_OFF = "<SPVOLU=OFF>";

        /// <summary>
        /// The identify scanner message.
        /// </summary>
        internal static readonly byte[] IdentifyScannerMessage = Encoding.ASCII.GetBytes("\u0001" + GET_MODEL + "\u0004");

        #endregion Constants

        #region Fields

        /// <summary>
        /// The desired scanner response message.
        /// </summary>
        private static readonly byte[] _DesiredScannerResponseMessage = Encoding.ASCII.GetBytes("M200/250");

        #endregion Fields

        /// <summary>
        /// Gets is response valid.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The boolean value.
        /// </returns>
        internal static bool IsResponseValid(byte[] value) => value.Contains(_DesiredScannerResponseMessage);

        #endregion COMMANDS

        /// <summary>
        /// The get code identifier.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="encoding">
        /// The encoding.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        public static CodeIdentifier GetCodeIdentifier(byte[] data, Encoding encoding)
        {
            // Data of length 2 or less is treated as having no prefix. This keeps SubArray from
            // returning an empty scan, and a bare "]C" is passed through unchanged.
            if (data != null && data.Length > 2)
            {
                // TIP: DataIdentifier
                string dataIdentifier = encoding.GetString(data, 0, 2);
                // The match is exact and case sensitive. Any other two characters, including
                // symbologies with no prefix case, return None and keep their bytes.
                switch (dataIdentifier)
                {
                    case "]A":  // Code 39 barcode
                        return CodeIdentifier.Code39;

                    case "]C":  // Code 128
                        // The enum member is spelled Cod128.
                        return CodeIdentifier.Cod128;

                    case "]L":  // PDF417
                        return CodeIdentifier.Pdf417;

                    case "]M":  // Magnetic strip card
                        return CodeIdentifier.MagStripe;

                    default:
                        return CodeIdentifier.None;
                }
            }

            return CodeIdentifier.None;
        }

        /// <summary>
        /// Returns the same array instance when there is no known prefix; otherwise returns a new
        /// array without the first two bytes. Example: "]C12345" gives "12345".
        /// </summary>
        public static byte[] RemoveCodeIdentifier(byte[] data, Encoding encoding)
        {
            const int DATA_IDENTIFIER_PREFIX_LENGTH = 2;

            // GetCodeIdentifier only returns the five listed values, so the default branch is
            // reached only if the enum grows.
            switch (GetCodeIdentifier(data, encoding))
            {
                case CodeIdentifier.None:
                    return data;

                case CodeIdentifier.Code39:
                case CodeIdentifier.Cod128:
                case CodeIdentifier.Pdf417:
                case CodeIdentifier.MagStripe:
                    return data.SubArray(DATA_IDENTIFIER_PREFIX_LENGTH);

                default:
                    throw new ArgumentOutOfRangeException("data");
            }
        }
    }
}
