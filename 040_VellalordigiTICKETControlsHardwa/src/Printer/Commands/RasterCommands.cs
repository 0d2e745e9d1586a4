/*
 * Builds the ESC-prefixed command strings sent to the printer. Dynamic holds the query commands
 * and the builders that switch the magnetic card reader on and off. Static holds the setting
 * commands and a cut-option builder. Every GET_ constant ends in the digit '1' and every SET_
 * constant ends in '2', right after the command letter.
 */
using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    internal static class RasterCommands
    {
        private const string ESC = "\x1b";

        public static class Dynamic
        {
            public const string GET_CHARACTER_CODE_SET_SETTING = ESC + "iXm1";
            public const string GET_COMMAND_MODE_SETTING = ESC + "iXi1";
            public const string GET_DELIMITER = ESC + "iXD1";
            public const string GET_FNC1_REPLACEMENT_SETTING = ESC + "iXF1";
            public const string GET_INTERNATIONAL_CHARACTER_SET_SETTING = ESC + "iXj1";
            public const string GET_LINE_FEED_COMMAND_SETTING_TEXT_STRING = ESC + "iXR1";
            public const string GET_NON_PRINTED_TEXT_STRINGS = ESC + "iXa1";
            public const string GET_NUMBER_OF_COPIES_SETTING = ESC + "iXC1";
            public const string GET_NUMBER_OF_NUMBERING_COPIES_SETTING = ESC + "iXN1";
            public const string GET_NUMBER_OF_SELECTED_TEMPLATE = ESC + "iXn1";
            public const string GET_PREFIX_CHARACTER = ESC + "iXf1";
            public const string GET_PRINT_OPTIONS = ESC + "iXq1";
            public const string GET_PRINT_START_COMMAND_SETTING_TEXT_STRING = ESC + "iXP1";
            public const string GET_PRINT_START_RECEIVED_CHARACTER_COUNT = ESC + "iXr1";
            public const string GET_PRINT_START_TRIGGER_SETTING = ESC + "iXT1";

            private const string MCR_OFF = "#0";
            private const string MCR_ON = "#1";
            /// <summary>
            /// Read mode is sent as a raw character code: 0 for continuous reading, 1 for single
            /// reading.
            /// </summary>
            private const char CONTINUOUS_READING_MODE = '\x0';
            private const char SINGLE_READING_MODE = '\x1';
            private const string READ_TRACK_SETTING = "\x7";
            private const char NO_TIMEOUT = '\x0';
            /// <summary>
            /// Rj4030Scanner looks for this text in scan data and discards any data that contains
            /// it.
            /// </summary>
            public const string MCR_TIME_OUT_MESSAGE = "T0:timeout\r\n";

            public static string GetTurnMcrOn(bool isContinuousReadMode, TimeSpan timeout)
            {
                return GetTurnMcrOn(isContinuousReadMode, timeout, Tracks.All);
            }

            /// <summary>
            /// Builds six characters: ESC, "#1", the read mode, the timeout and the track mask,
            /// with each value sent as one character code.
            /// </summary>
            public static string GetTurnMcrOn(bool isContinuousReadMode, TimeSpan timeout, Tracks tracks)
            {
                var readMode = isContinuousReadMode ? CONTINUOUS_READING_MODE : SINGLE_READING_MODE;
                // A positive timeout is cut to whole seconds and capped at 255 so it fits one
                // character: 90 s gives 90, 400 s gives 255, and 0.5 s gives 0. A zero or negative
                // timeout gives NO_TIMEOUT.
                var timeoutValue = timeout > TimeSpan.Zero ? (char)Math.Min((int)timeout.TotalSeconds, 255) : NO_TIMEOUT;
                // Tracks.All becomes character 7, and Track1 | Track3 becomes character 5.
                var tracksCharacter = (char)tracks;
                return ESC + MCR_ON + readMode + timeoutValue + tracksCharacter;
            }

            /// <summary>
            /// Turning the reader off takes no parameters and is just ESC followed by "#0".
            /// </summary>
            public static string GetTurnMcrOff()
            {
                return ESC + MCR_OFF;
            }
        }

        public static class Static
        {
            public const string CHARACTER_CODE_SET = ESC + "iXm2";
            public const string COMMAND_MODE = ESC + "iXi2";
            public const string FNC1_REPLACEMENT_SETTING = ESC + "iXF2";
            public const string GET_CUT_OPTIONS = ESC + "iXc1";
            public const string GET_CUT_OPTIONS_SPECIFYING_NUMBER_OF_LABELS = ESC + "iXy1";
            public const string INTERNATIONAL_CHARACTER_SET = ESC + "iXj2";
            public const string PRINT_OPTIONS = ESC + "iXq2";
            public const string PRINT_START_TRIGGER = ESC + "iXT2";
            public const string SELECT_TEMPLATE = ESC + "iXn2";
            public const string SET_CUT_OPTIONS = ESC + "iXc2";
            public const string SET_CUT_OPTIONS_SPECIFYING_NUMBER_OF_LABELS = ESC + "iXy2";
            public const string SET_DELIMITER = ESC + "iXD2";
            public const string SET_LINE_FEED_COMMAND_TEXT_STRING = ESC + "iXR2";
            public const string SET_NON_PRINTED_TEXT_STRINGS = ESC + "iXa2";
            public const string SET_NUMBER_OF_COPIES = ESC + "iXC2";
            public const string SET_NUMBER_OF_NUMBERING_COPIES = ESC + "iXN2";
            public const string SET_PREFIX_CHARACTER = ESC + "iXf2";
            public const string SET_PRINT_START_COMMAND_TEXT_STRING = ESC + "iXP2";
            public const string SET_PRINT_START_RECEIVED_CHARACTER_COUNT = ESC + "iXr2";

            /// <summary>
            /// Appends number as a single character code, so 1 gives ESC + "iXc2" followed by
            /// character 1.
            /// </summary>
            public static string GetSetCutOption(int number)
            {
                return string.Format(CultureInfo.InvariantCulture, SET_CUT_OPTIONS + "{0}", (char)number);
            }
        }
    }
}
