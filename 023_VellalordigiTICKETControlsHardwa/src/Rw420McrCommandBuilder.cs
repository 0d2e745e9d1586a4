/*
 * Turns magnetic stripe read settings into the text of one RW-420 read command, and supplies a
 * fixed cancel command. Callers set the public properties and then read CommandText. The
 * constructor defaults read all three tracks once with no timeout. Each time CommandText is read,
 * it rebuilds the whole line: it adds a track token for each enabled track, adds most other
 * options only when a setting differs from its constructor default, and ends the line with CR LF.
 * Time values pass through GetZebraTimespan, and prefix and postfix text through
 * IsValidPrefixPostfix. Invalid or unsupported settings throw when CommandText is read, not when
 * they are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Scanning
{
    /// <summary>
    /// Builds magnetic stripe read commands for a Zebra Rw420 printer.
    /// </summary>
    internal class Rw420McrCommandBuilder
    {

        #region McrReadType

        /// <summary>
        /// Decides whether the MULTIPLE token is appended. Single adds nothing, and any other value
        /// cast into ReadType makes CommandText throw.
        /// </summary>
        public enum McrReadType
        {
            Single = 0,
            Multiple = 1
        }

        #endregion McrReadType


        #region McrOptions

        /// <summary>
        /// Option tokens appended after the timeout. CommandText fills the formats holding {0} or
        /// {1} with invariant culture before joining.
        /// </summary>
        private const String MCR_OPTION_READ_TRACK_1 = "T1";
        private const String MCR_OPTION_READ_TRACK_2 = "T2";
        private const String MCR_OPTION_READ_TRACK_3 = "T3";
        private const String MCR_OPTION_FREQUENCY_SINGLE = "SINGLE";
        private const String MCR_OPTION_FREQUENCY_MULTIPLE = "MULTIPLE";
        private const String MCR_OPTION_QUERY = "QUERY";
        private const String MCR_OPTION_DEBUG = "ECHO";
        private const String MCR_OPTION_TRACK_PREFIX_FORMAT = "PREFIX {0}";
        private const String MCR_OPTION_TRACK_POSTFIX_FORMAT = "POSTFIX {0}";
        private const String MCR_OPTION_TRACK_DELIMITER_FORMAT = "DEL {0}{1}";
        private const String MCR_OPTION_TRACK_DELIMITER_ENABLE_NUMBERS = "TN";
        private const String MCR_OPTION_TRACK_DELIMITER_DISABLE_NUMBERS = "NTN";
        private const String MCR_OPTION_ERROR_REPORTING = "ERRORS";
        private const String MCR_OPTION_DELAY_FORMAT = "DELAY {0}";

        #endregion McrOptions


        #region Command

        /// <summary>
        /// The base read command, where {0} is the read timeout in eighths of a second from
        /// GetZebraTimespan; for example, a 5 second timeout gives "! U1 MCR 40".
        /// </summary>
        private const String READ_MCR_COMMAND_FORMAT = "! U1 MCR {0}";
        private const String CANCEL_MCR_COMMAND = "! U1 MCR-CAN\r\n";

        #endregion Command


        /// <summary>
        /// Any nonzero value is sent as DELAY in eighths of a second, so a value under 125 ms
        /// truncates to DELAY 0.
        /// </summary>
        public TimeSpan CharacterTransmitDelay { get; set; }


        /// <summary>
        /// With the constructor defaults this yields "! U1 MCR 0 T1 T2 T3" followed by CR LF. Each
        /// access builds a fresh string and passes it to DebugX.WriteLine, so settings changed
        /// between reads are picked up.
        /// </summary>
        public String CommandText
        {
            get
            {
                List<String> options;
                String result;

                options = new List<String>();

                // Command
                options.Add(String.Format(CultureInfo.InvariantCulture, READ_MCR_COMMAND_FORMAT, GetZebraTimespan(ReadTimeout)));

                // Read Tracks
                if (ReadTrack1)
                {
                    options.Add(MCR_OPTION_READ_TRACK_1);
                }
                if (ReadTrack2)
                {
                    options.Add(MCR_OPTION_READ_TRACK_2);
                }
                if (ReadTrack3)
                {
                    options.Add(MCR_OPTION_READ_TRACK_3);
                }

                // Read Type
                switch (ReadType)
                {
                    case McrReadType.Single:
                        // Do nothing, this is the default.
                        break;

                    case McrReadType.Multiple:
                        options.Add(MCR_OPTION_FREQUENCY_MULTIPLE);
                        break;

                    // Reached only for an undefined enum value cast into ReadType.
                    default:
                        throw new InvalidOperationException();
                }

                // Send Data When Scanned
                if (!SendDataWhenScanned)
                {
                    options.Add(MCR_OPTION_QUERY);
                }

                // Print Scanned Data
                if (PrintScannedData)
                {
                    options.Add(MCR_OPTION_DEBUG);
                }

                // Track Prefix
                if (!String.IsNullOrEmpty(TrackPrefix))
                {
                    // The emptiness test above has already passed, so only the space rule can fail
                    // here. A space would split the value into separate tokens once the options
                    // are joined with spaces.
                    if (!IsValidPrefixPostfix(TrackPrefix))
                    {
                        throw new InvalidOperationException("Invalid track prefix");
                    }

                    options.Add(String.Format(CultureInfo.InvariantCulture, MCR_OPTION_TRACK_PREFIX_FORMAT, TrackPrefix));
                }

                // Track Postfix
                if (!String.IsNullOrEmpty(TrackPostfix))
                {
                    if (!IsValidPrefixPostfix(TrackPostfix))
                    {
                        throw new InvalidOperationException("Invalid track postfix");
                    }

                    options.Add(String.Format(CultureInfo.InvariantCulture, MCR_OPTION_TRACK_POSTFIX_FORMAT, TrackPostfix));
                }

                // Track Delimiter
                if (TrackDelimiterLeft != 'T' || TrackDelimiterRight != ':')
                {
                    // Sent only when either delimiter differs from the defaults 'T' and ':'. The
                    // two characters are written with no space between them, so '[' and ']' give
                    // "DEL []".
                    options.Add(String.Format(CultureInfo.InvariantCulture, MCR_OPTION_TRACK_DELIMITER_FORMAT, TrackDelimiterLeft, TrackDelimiterRight));
                }

                // Track Delimiter Show Track Number
                if (!TrackDelimiterShowTrackNumber)
                {
                    options.Add(MCR_OPTION_TRACK_DELIMITER_DISABLE_NUMBERS);
                }

                // Report Errors
                if (ReportErrors)
                {
                    // Setting ReportErrors makes every read of CommandText fail, so the ERRORS
                    // token is never emitted.
                    throw new NotSupportedException("The report errors option does not appear to function on the RW-420");
                }

                // Character Transmit Delay
                if (CharacterTransmitDelay != TimeSpan.Zero)
                {
                    options.Add(String.Format(CultureInfo.InvariantCulture, MCR_OPTION_DELAY_FORMAT, GetZebraTimespan(CharacterTransmitDelay)));
                }

                // Joins the tokens with single spaces and ends the line with CR LF, the same line
                // ending the cancel command uses.
                result = String.Join(" ", options.ToArray()) + "\r\n";
                DebugX.WriteLine("{0}.CommandText - '{1}'", this.GetType().Name, result);
                return result;
            }
        }


        public bool PrintScannedData { get; set; }


        public TimeSpan ReadTimeout { get; set; }


        public bool ReadTrack1 { get; set; }


        public bool ReadTrack2 { get; set; }


        public bool ReadTrack3 { get; set; }


        public McrReadType ReadType { get; set; }


        public bool ReportErrors { get; set; }


        public bool SendDataWhenScanned { get; set; }


        public char TrackDelimiterLeft { get; set; }


        public char TrackDelimiterRight { get; set; }


        public bool TrackDelimiterShowTrackNumber { get; set; }


        public String TrackPostfix { get; set; }


        public String TrackPrefix { get; set; }




        /// <summary>
        /// TrackPrefix and TrackPostfix stay null here, which CommandText treats as absent, so no
        /// PREFIX or POSTFIX token is sent by default.
        /// </summary>
        public Rw420McrCommandBuilder()
        {
            ReadTimeout = TimeSpan.Zero;
            ReadTrack1 = true;
            ReadTrack2 = true;
            ReadTrack3 = true;
            ReadType = McrReadType.Single;
            SendDataWhenScanned = true;
            PrintScannedData = false;
            TrackDelimiterLeft = 'T';
            TrackDelimiterRight = ':';
            TrackDelimiterShowTrackNumber = true;
            ReportErrors = false;
            CharacterTransmitDelay = TimeSpan.Zero;
        }


        /// <summary>
        /// A fixed cancel line that does not depend on any builder instance's settings.
        /// </summary>
        public static String CancelCommandText
        {
            get { return CANCEL_MCR_COMMAND; }
        }


        /// <summary>
        /// Converts to whole eighths of a second, truncating toward zero: 1.5 s gives 1500 * 8 /
        /// 1000 = 12, and 100 ms gives 0.8, which becomes 0.
        /// </summary>
        private static int GetZebraTimespan(TimeSpan timeSpan)
        {
            return (int)(timeSpan.TotalMilliseconds * 8d / 1000d);
        }


        /// <summary>
        /// Rejects null, empty and any value containing a space.
        /// </summary>
        private static Boolean IsValidPrefixPostfix(String value)
        {
            return (!String.IsNullOrEmpty(value) && !value.Contains(" "));
        }

    }
}
