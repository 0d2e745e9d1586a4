/*
 * Holds escape-sequence strings for the raster command set and builds the card reader on and off
 * commands. Constants whose names start with GET end their sequence in 1, the others end in 2, and
 * matching pairs share the letter after "iX". The methods only return strings; callers encode and
 * send them, as Rj4030Scanner does with ASCII. Numeric arguments are packed as single characters
 * with that code, not as digits.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
	/// <summary>
	/// Bit flags cast into the single track-selection character of GetTurnMcrOn; All is 7.
	/// </summary>
	[Flags]
	internal enum Tracks
	{
		Track1 = 1,
		Track2 = 2,
		Track3 = 4,
		All = Track1 | Track2 | Track3
	}

	internal static class RasterCommands
	{
		#region Private fields
		private const string ESC = "\u001b";
		#endregion

		#region Classes

		#region Public classes
		public static class Static
		{
			#region Constants

			#region Public constants
			public const string CHARACTER_CODE_SET = "\u001biXm2"; 
			public const string COMMAND_MODE = "\u001biXi2"; 
			public const string FNC1_REPLACEMENT_SETTING = "\u001biXF2";
			public const string GET_CUT_OPTIONS = "\u001biXc1"; 
			public const string GET_CUT_OPTIONS_SPECIFYING_NUMBER_OF_LABELS = "\u001biXy1"; 
			public const string INTERNATIONAL_CHARACTER_SET = "\u001biXj2"; 
			public const string PRINT_OPTIONS = "\u001biXq2"; 
			public const string PRINT_START_TRIGGER = "\u001biXT2";
			public const string SELECT_TEMPLATE = "\u001biXn2"; 
			public const string SET_CUT_OPTIONS = "\u001biXc2"; 
			public const string SET_CUT_OPTIONS_SPECIFYING_NUMBER_OF_LABELS = "\u001biXy2"; 
			public const string SET_DELIMITER = "\u001biXD2"; 
			public const string SET_LINE_FEED_COMMAND_TEXT_STRING = "\u001biXR2"; 
			public const string SET_NON_PRINTED_TEXT_STRINGS = "\u001biXa2"; 
			public const string SET_NUMBER_OF_COPIES = "\u001biXC2"; 
			public const string SET_NUMBER_OF_NUMBERING_COPIES = "\u001biXN2"; 
			public const string SET_PREFIX_CHARACTER = "\u001biXf2"; 
			public const string SET_PRINT_START_COMMAND_TEXT_STRING = "\u001biXP2"; 
			public const string SET_PRINT_START_RECEIVED_CHARACTER_COUNT = "\u001biXr2"; 
			#endregion
			#endregion

			#region Methods

			#region Public methods
			/// <summary>
			/// The number is appended as one character with that code rather than as digits, so 3
			/// yields the cut-option prefix followed by char 3. How values above 127 reach the wire
			/// depends on the caller's encoding.
			/// </summary>
			public static string GetSetCutOption(int number)
			{
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "\u001biXc2{0}", (char)number);
			}
			#endregion

			#endregion
		}

		public static class Dynamic
		{
			#region Constants

			#region Public constants
			public const string GET_CHARACTER_CODE_SET_SETTING = "\u001biXm1"; 
			public const string GET_COMMAND_MODE_SETTING = "\u001biXi1"; 
			public const string GET_DELIMITER = "\u001biXD1";
			public const string GET_FNC1_REPLACEMENT_SETTING = "\u001biXF1"; 
			public const string GET_INTERNATIONAL_CHARACTER_SET_SETTING = "\u001biXj1"; 
			public const string GET_LINE_FEED_COMMAND_SETTING_TEXT_STRING = "\u001biXR1"; 
			public const string GET_NON_PRINTED_TEXT_STRINGS = "\u001biXa1"; 
			public const string GET_NUMBER_OF_COPIES_SETTING = "\u001biXC1"; 
			public const string GET_NUMBER_OF_NUMBERING_COPIES_SETTING = "\u001biXN1"; 
			public const string GET_NUMBER_OF_SELECTED_TEMPLATE = "\u001biXn1"; 
			public const string GET_PREFIX_CHARACTER = "\u001biXf1"; 
			public const string GET_PRINT_OPTIONS = "\u001biXq1"; 
			public const string GET_PRINT_START_COMMAND_SETTING_TEXT_STRING = "\u001biXP1"; 
			public const string GET_PRINT_START_RECEIVED_CHARACTER_COUNT = "\u001biXr1"; 
			public const string GET_PRINT_START_TRIGGER_SETTING = "\u001biXT1";
			private const string MCR_OFF = "#0";
			private const string MCR_ON = "#1";
			/// <summary>
			/// Mode and timeout constants are raw character codes placed directly into the
			/// reader-on command.
			/// </summary>
			private const char CONTINUOUS_READING_MODE = '\0';
			private const char SINGLE_READING_MODE = '\x01';
			private const string READ_TRACK_SETTING = "\x07";
			private const char NO_TIMEOUT = '\0';
			/// <summary>
			/// Rj4030Scanner searches scan data for this text and throws TimeoutException when it
			/// finds it.
			/// </summary>
			public const string MCR_TIME_OUT_MESSAGE = "T0:timeout\r\n";


			#endregion
			#endregion

			#region Methods

			#region Public methods
			public static string GetTurnMcrOn(bool isContinuousReadMode, TimeSpan timeout)
			{
				return GetTurnMcrOn(isContinuousReadMode, timeout, Tracks.All);
			}

			/// <summary>
			/// Builds six characters: ESC, "#1", the mode, the timeout and the track mask. The
			/// timeout is whole seconds, truncated and capped at 255; zero or negative gives
			/// NO_TIMEOUT. So 90.7 s becomes char 90, ten minutes becomes 255, and 0.5 s truncates
			/// to 0, which is the same as no timeout. For example, single mode, 30 s and All give
			/// ESC "#1" followed by chars 1, 30 and 7.
			/// </summary>
			public static string GetTurnMcrOn(bool isContinuousReadMode, TimeSpan timeout, Tracks tracks)
			{
				var mode = isContinuousReadMode
												? CONTINUOUS_READING_MODE
												: SINGLE_READING_MODE;

				var time = timeout > TimeSpan.Zero
												? (char)Math.Min((int)timeout.TotalSeconds, 255)
												: NO_TIMEOUT;

				var trackSelection = (char)(int)tracks;

				return string.Concat(ESC, MCR_ON, mode, time, trackSelection);
			}

			public static  string GetTurnMcrOff()
			{
				// Only ESC plus "#0", with no mode, timeout or track characters.
				return ESC + MCR_OFF;
			}
			#endregion

			#endregion
		}
		#endregion

		#endregion
	}
}
