/*
 * Builds printer utility command strings of the form "! U1 keyword args\r\n", plus one "! DF"
 * file-definition block; nothing here sends them. Time arguments are converted to whole eighths of
 * a second. MagneticCardReaderOptions gathers card-reader settings, and its Command joins them
 * with each enabled track's token from MagneticCardReaderTrackOptions into one MCR line, which
 * GetMagneticCardReaderCommand wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Utility
{
	internal static class UtilityCommands
	{
		/// <summary>
		/// Each of these properties formats a fresh string on every read; VersionCommand, for
		/// example, yields "! U1 VERSION\r\n".
		/// </summary>
		public static string VersionCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "VERSION");
			}
		}

		public static string CheckSumCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "CHECKSUM");
			}
		}

		public static string GetTimeCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "GET-TIME");
			}
		}

		public static string GetDateCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "GET-DATE");
			}
		}
		public static string MagneticCardReaderQueryCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "MCR-QUERY");
			}
		}

		public static string MagneticCardReaderCancelCommand
		{
			get
			{
				return string.Format(UTILITY_FORMAT, "MCR-CAN");
			}
		}
		/// <summary>
		/// Shared template that puts the keyword and its arguments between the "! U1 " prefix and a
		/// CRLF terminator.
		/// </summary>
		const string UTILITY_FORMAT = "! U1 {0}\r\n";
		public static string GetDeleteCommand(string fileName)
		{
			// The file name is appended as given after one space, so LOGO.PCX gives "! U1 DEL
			// LOGO.PCX\r\n".
			return string.Format(UTILITY_FORMAT, "DEL " + fileName);
		}

		public static string GetDefineFileCommand(string fileName, string data, string terminator)
		{
			// This does not use UTILITY_FORMAT. It emits three CRLF-ended lines: the header with
			// the file name, then the data, then the terminator.
			return string.Format("! DF {0}\r\n{1}\r\n{2}\r\n", fileName, data, terminator);
		}

		public static string GetTypeCommand(string fileName)
		{
			return string.Format(UTILITY_FORMAT, "TYPE " + fileName);
		}

		public static string GetSetBaudCommand(int baud)
		{
			// The baud rate is not range-checked, so 9600 gives "! U1 BAUD 9600\r\n" and any other
			// int is sent the same way.
			return string.Format(UTILITY_FORMAT, "BAUD " + baud);
		}

		public static string GetSetCharSetCommand(string name)
		{
			return string.Format(UTILITY_FORMAT, "CHAR-SET " + name);
		}

		public static string GetAnnounceCommand(params char[] messages)
		{
			// Each char becomes its own space-separated token, so 'A','B' gives "! U1 ANNOUNCE A
			// B\r\n". With no chars, only a trailing space follows the keyword.
			return string.Format(UTILITY_FORMAT, "ANNOUNCE " + string.Join(" ", messages.Select(x => x.ToString()).ToArray()));
		}

		/// <remarks>
		/// N = 8 * t
		/// </remarks>
		public static string GetSetTimeoutCommand(TimeSpan timeout)
		{
			// Seconds are scaled by 8 and truncated toward zero, so 2.3 s becomes 18.4 and sends
			// TIMEOUT 18.
			return string.Format(UTILITY_FORMAT, "TIMEOUT " + ((int)(timeout.TotalSeconds * 8)));
		}
		/// <remarks>
		/// N = 8 * t
		/// </remarks>
		public static string GetBeepCommand(TimeSpan duration)
		{
			// Uses the same eighths conversion, so 0.5 s gives BEEP 4 and anything under 0.125 s
			// gives BEEP 0.
			return string.Format(UTILITY_FORMAT, "BEEP " + ((int)(duration.TotalSeconds * 8)));
		}

		/// <remarks>
		/// N = 8 * t
		/// </remarks>
		public static string GetSetLowBatteryCommand(string alertMessage, TimeSpan alarmDuration)
		{
			// Both parts are optional. An empty message or a non-positive duration drops its part,
			// and with neither the result is "! U1 OLB \r\n".
			var items = new List<string>();
			if (!string.IsNullOrEmpty(alertMessage))
			{
				items.Add(string.Format("ALERT \"{0}\"", alertMessage));
			}
			if (alarmDuration > TimeSpan.Zero)
			{
				// Unlike TIMEOUT and BEEP, the alarm count is wrapped in quotes, so 1 s gives
				// ALARM "8".
				items.Add(string.Format("ALARM \"{0}\"", (int)(alarmDuration.TotalSeconds * 8)));
			}
			return string.Format(UTILITY_FORMAT, "OLB " + string.Join(" ", items.ToArray()));
		}

		/// <summary>
		/// Determine line terminator
		/// </summary>
		/// <param name="mode">Type: string
		/// CR
		/// CRLF
		/// </param>
		/// <returns>LT [mode]</returns>
		public static string GetSetLineTerminatorCommand(string mode)
		{
			// The mode is passed through unchecked, so text other than CR or CRLF is sent as
			// given.
			return string.Format(UTILITY_FORMAT, "LT " + mode);
		}

		/// <summary>
		/// Sets the time.
		/// </summary>
		/// <param name="time">Type: 24-hour format HH:mm:ss</param>
		/// <returns>Sample usage, SET-TIME 14:45:12</returns>
		public static string GetSetTimeCommand(DateTime time)
		{
			// HH gives a 24-hour hour, so a time of 2:45:12 PM is sent with hour 14.
			return string.Format(UTILITY_FORMAT, "SET-TIME " + time.ToString("HH:mm:ss"));
		}

		/// <summary>
		/// Sets the real time clock date.
		/// </summary>
		/// <param name="date">Type: sets the
		/// real time clock date.</param>
		/// <returns>SET-DATE [mm-dd-yyyy] Sample usage, SET-DATE 12-30-2005</returns>
		public static string GetSetDateCommand(DateTime date)
		{
			// The month comes first and the year has four digits, whatever date order the current
			// culture uses.
			return string.Format(UTILITY_FORMAT, "SET-DATE " + date.ToString("MM-dd-yyyy"));
		}

		private static string GetSetPaperJamCommand(object value)
		{
			return null;
		}

		public static string GetMagneticCardReaderCommand(MagneticCardReaderOptions options)
		{
			// Wraps options.Command, which already begins with MCR, in the standard prefix and
			// CRLF.
			return string.Format(UTILITY_FORMAT, options.Command);
		}

		/// <summary>
		/// Mutable settings for a card-reader command. The constructor enables all three tracks,
		/// turns on track-number reporting and sets the default error prefix, and Command turns the
		/// current values into keyword tokens.
		/// </summary>
		internal class MagneticCardReaderOptions
		{
			private TimeSpan _Delay;
			private bool _ReportTrackNumbers;
			private bool _ErrorReporting;
			private string _ErrorPrefix;
			private bool _Query;
			private TimeSpan _Timeout;
			private MagneticCardReaderTrackOptions _Track1, _Track2, _Track3;
			private string _Prefix;
			private string _Postfix;
			private bool _MultiRead;
			private bool _PrintData;

			/// <summary>
			/// Tokens are added in a fixed order (timeout, DELAY, MULTIPLE, NTN, QUERY, ECHO,
			/// PREFIX, POSTFIX, ERRORS/EPREFIX, tracks) and joined with single spaces; the defaults
			/// alone give "MCR T1 T2 T3".
			/// </summary>
			internal string Command
			{
				get
				{
					var items = new List<string>();
					// Timeout leads as a bare count of eighths of a second, so 10 s gives 80; a
					// zero or negative timeout is omitted.
					if (Timeout > TimeSpan.Zero)
					{
						items.Add(string.Format("{0}", (int)(Timeout.TotalSeconds * 8)));
					}
					if (Delay > TimeSpan.Zero)
					{
						// The ### format rounds away the fraction, so 250.6 ms becomes DELAY 251.
						items.Add(string.Format("DELAY {0:###}", Delay.TotalMilliseconds));
					}
					if (MultiRead)
					{
						items.Add("MULTIPLE");
					}
					// NTN appears only when track numbers are turned off, so it is absent under
					// the constructor's default of true.
					if (!ReportTrackNumbers)
					{
						items.Add("NTN");
					}
					if (Query)
					{
						items.Add("QUERY");
					}
					if (PrintData)
					{ 
						items.Add("ECHO");
					}
					if (!string.IsNullOrEmpty(Prefix))
					{
						items.Add("PREFIX " + Prefix);
					}
					if (!string.IsNullOrEmpty(Postfix))
					{
						items.Add("POSTFIX " + Postfix);
					}
					if (ErrorReporting)
					{
						items.Add("ERRORS");
						// EPREFIX is added only with error reporting on and a prefix other than
						// the default "Error:", so the default value is never sent.
						if (!string.IsNullOrEmpty(ErrorPrefix) && ErrorPrefix != "Error:")
						{
							items.Add(string.Format("EPREFIX {0}", ErrorPrefix));
						}
					}
					// Tracks are appended in order 1, 2, 3. Adding ErrorReporting to the defaults
					// gives "MCR ERRORS T1 T2 T3".
					if (Track1.Enabled)
					{
						items.Add(Track1.Command);
					}
					if (Track2.Enabled)
					{
						items.Add(Track2.Command);
					}
					if (Track3.Enabled)
					{
						items.Add(Track3.Command);
					}
					// If every option is off and every track is disabled, the result is "MCR "
					// with a trailing space.
					return "MCR " + string.Join(" ", items.ToArray());
				}
			}

			public MagneticCardReaderOptions()
			{
				Track1 = new MagneticCardReaderTrackOptions(1);
				Track2 = new MagneticCardReaderTrackOptions(2);
				Track3 = new MagneticCardReaderTrackOptions(3);
				ReportTrackNumbers = true;
				ErrorPrefix = "Error:";
			}

			public TimeSpan Delay
			{
				get
				{
					return _Delay;
				}
				set
				{
					_Delay = value;
				}
			}

			public bool ReportTrackNumbers
			{
				get
				{
					return _ReportTrackNumbers;
				}
				set
				{
					_ReportTrackNumbers = value;
				}
			}

			public bool ErrorReporting
			{
				get
				{
					return _ErrorReporting;
				}
				set
				{
					_ErrorReporting = value;
				}
			}

			public string ErrorPrefix
			{
				get
				{
					return _ErrorPrefix;
				}
				set
				{
					_ErrorPrefix = value;
				}
			}

			public bool Query
			{
				get
				{
					return _Query;
				}
				set
				{
					_Query = value;
				}
			}

			public TimeSpan Timeout
			{
				get
				{
					return _Timeout;
				}
				set
				{
					_Timeout = value;
				}
			}

			public MagneticCardReaderTrackOptions Track1
			{
				get
				{
					return _Track1;
				}
				private set
				{
					_Track1 = value;
				}
			}

			public MagneticCardReaderTrackOptions Track2
			{
				get
				{
					return _Track2;
				}
				private set
				{
					_Track2 = value;
				}
			}

			public MagneticCardReaderTrackOptions Track3
			{
				get
				{
					return _Track3;
				}
				private set
				{
					_Track3 = value;
				}
			}

			public string Prefix
			{
				get
				{
					return _Prefix;
				}
				set
				{
					_Prefix = value;
				}
			}

			public string Postfix
			{
				get
				{
					return _Postfix;
				}
				set
				{
					_Postfix = value;
				}
			}

			public bool MultiRead
			{
				get
				{
					return _MultiRead;
				}
				set
				{
					_MultiRead = value;
				}
			}

			public bool PrintData
			{
				get
				{
					return _PrintData;
				}
				set
				{
					_PrintData = value;
				}
			}
		}

		/// <summary>
		/// A single track's switch. Command yields T plus the track number when the track is
		/// enabled and null otherwise, which is why the parent Command checks Enabled before adding
		/// it.
		/// </summary>
		internal class MagneticCardReaderTrackOptions
		{
			private int _TrackNumber;
			private MagneticCardReaderTrackDelimiterOptions _Delimiters;
			private bool _Enabled;

			internal string Command
			{
				get
				{
					if (Enabled)
					{
						return string.Format("T{0}", _TrackNumber);
					}
					return null;
				}
			}

			public MagneticCardReaderTrackDelimiterOptions TrackDelimiters
			{
				get
				{
					return _Delimiters;
				}
				set
				{
					_Delimiters = value;
				}
			}

			public bool Enabled
			{
				get
				{
					return _Enabled;
				}
				set
				{
					_Enabled = value;
				}
			}

			/// <summary>
			/// Tracks start enabled, with a new delimiter object whose Left and Right hold char's
			/// default value.
			/// </summary>
			internal MagneticCardReaderTrackOptions(int trackNumber)
			{
				_TrackNumber = trackNumber;
				Enabled = true;
				TrackDelimiters = new MagneticCardReaderTrackDelimiterOptions();
			}
		}

		/// <summary>
		/// Holds the left and right delimiter characters for one track.
		/// </summary>
		internal class MagneticCardReaderTrackDelimiterOptions
		{
			private char _Left;
			private char _Right;

			public char Left
			{
				get
				{
					return _Left;
				}
				set
				{
					_Left = value;
				}
			}

			public char Right
			{
				get
				{
					return _Right;
				}
				set
				{
					_Right = value;
				}
			}
		}
	}
}
