/*
 * Builds template-mode command strings and writes them to an open IPrinter. Each method in Static
 * formats one caret-prefixed command and passes it to SendToPrinter, which checks the printer and
 * pauses after the write. The two Try methods then read the printer's reply over the same
 * connection. Dynamic holds more command constants plus SetCommandMode, which only returns a
 * string and sends nothing. Of the enums declared beside these classes, only PrintMode feeds a
 * method here.
 */
using System;
using System.Globalization;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Printer;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
	internal enum CutOption
	{
		Off,
		On
	}

	internal enum PrintQuality
	{
		Low,
		High
	}

	/// <summary>
	/// SetCommandMode sends these numeric values as text, so changing Raster (1) or Ptouch (3)
	/// changes the bytes sent; EscP takes the default 0.
	/// </summary>
	internal enum PrintMode
	{
		EscP,
		Raster = 1,
		Ptouch = 3,
	}

	internal enum Fnc1Replacement
	{
		Off,
		On
	}

	internal enum PrintStartTriggerType
	{
		TextReceived = 1,
		AllObjectsReceived,
		NumberOfCharsReceived
	}

	internal static class PTouchTemplateCommands
	{
		#region Private fields
			private const string ESC = "\u001b";
		#endregion

		#region Methods

		#region Private methods
			/// <summary>
			/// Lets flags appear as the digit 0 or 1 inside formatted commands.
			/// </summary>
			private static byte BoolToBinary(bool value)
			{
				return value ? (byte)1 : (byte)0;
			}
			
			/// <summary>
			/// Every command passes through here. A null printer throws ArgumentNullException and a
			/// closed one throws ArgumentException. After the write, the calling thread is blocked
			/// for 300 ms, so each helper takes at least that long and any read that follows starts
			/// only after the pause.
			/// </summary>
			private static void SendToPrinter(IPrinter printer, string command)
			{
				if (printer == null)
					throw new ArgumentNullException("printer");

				if (!printer.IsOpen)
					throw new ArgumentException("Printer is not open", "printer");

				printer.Write(command);
				Thread.Sleep(300);
			}
		#endregion
		#endregion

		#region Classes

		#region Public classes
			public static class Static
			{
				# region Constants

				# region Public constants
				public const string DIRECTLY_INSERT_OBJECT = "^DI"; 
				public const string FEED_PAPER = "^OP"; 
				public const string SELECT_OBJECT_BY_NAME = "^ON";
				public const string SELECT_OBJECT_BY_NUMBER = "^OS";
                public const string GET_STATUS = "^SR";
				public const string GET_VERSION = "^VR";
				public const string INITIALIZE = "^II"; 
				public const string INITIALIZE_TEMPLATE_DATA = "^ID"; 
				public const string LINE_FEED = "^CR";
				public const string SET_CUT_OPTIONS = "^CO";
				public const string START_PRINTING = "^FF"; 
				#endregion
				#endregion

				#region Methods

				#region Public methods
				public static void StartPrinting(IPrinter printer)
				{
					SendToPrinter(printer, START_PRINTING);
				}

				/// <summary>
				/// The length prefix is the text's char count as four lowercase hex digits, so
				/// "ABC" gives "^DI0003ABC" and 300 chars give "012c". A null text throws
				/// NullReferenceException here, before the printer is checked. Lengths above 0xffff
				/// make the prefix longer than four digits.
				/// </summary>
				public static void DirectlyInsertObject(IPrinter printer, string text)
				{
					string command = string.Format(CultureInfo.InvariantCulture, "{0}{1:x4}{2}", DIRECTLY_INSERT_OBJECT, text.Length, text);
					SendToPrinter(printer, command);
				}

				/// <summary>
				/// The argument is appended as plain decimal text, giving "^OP1" for
				/// FeedPaperOneInch and "^OP2" for FeedPaperOneLabel.
				/// </summary>
				private static void FeedPaper(IPrinter printer, int parameter)
				{
					SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}", FEED_PAPER, parameter));
				}

				public static void FeedPaperOneInch(IPrinter printer)
				{
					FeedPaper(printer, 1);
				}

				public static void FeedPaperOneLabel(IPrinter printer)
				{
					FeedPaper(printer, 2);
				}

				/// <summary>
				/// The name is sent unchanged and terminated with a NUL character.
				/// </summary>
				public static void SelectObject(IPrinter printer, string name)
				{
					SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}\0", SELECT_OBJECT_BY_NAME, name));
				}

				/// <summary>
				/// Numbers 0 to 99 are written as two digits, so 7 becomes "^OS07" plus a NUL.
				/// Larger values throw before anything is sent.
				/// </summary>
				public static void SelectObject(IPrinter printer, byte number)
				{
					if (number > 99)
						throw new ArgumentOutOfRangeException("number");

					SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1:00}\0", SELECT_OBJECT_BY_NUMBER, number));
				}

				public static void LineFeed(IPrinter printer)
				{
					SendToPrinter(printer, LINE_FEED);
				}

				/// <summary>
				/// Always produces a five-character argument: autoCut true, 3 labels and cutAtEnd
				/// false give "^CO1030". An autoCutLabelNumber above 99 throws before sending.
				/// </summary>
				public static void SetCutOptions(IPrinter printer, bool autoCut, byte autoCutLabelNumber, bool cutAtEnd)
				{
					if (autoCutLabelNumber > 99)
						throw new ArgumentOutOfRangeException("autoCutLabelNumber");

					SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}{2:00}{3}", SET_CUT_OPTIONS, BoolToBinary(autoCut), autoCutLabelNumber, BoolToBinary(cutAtEnd)));
				}

				public static void Initialize(IPrinter printer)
				{
					SendToPrinter(printer, INITIALIZE);
				}

				public static void InitializeTemplateData(IPrinter printer)
				{
					SendToPrinter(printer, INITIALIZE_TEMPLATE_DATA);
				}

				/// <summary>
				/// Sends the request, then makes a single Read of up to 32 bytes. Parsing succeeds
				/// only if that one read returned exactly 32 bytes with a valid header, so a
				/// partial reply yields false.
				/// </summary>
				public static bool TryGetStatus(IPrinter printer, out PrinterStatus result)
				{
					SendToPrinter(printer, GET_STATUS);
					// Read the response back from the printer
					var buffer = new byte[32];
					var length = printer.Read(buffer, 0, buffer.Length);

					return PrinterStatus.TryParse(buffer, 0, length, out result);
				}

				/// <summary>
				/// A single Read of at most 16 bytes is decoded with the printer's own encoding, so
				/// a longer reply is cut off. A zero-length read gives null and false.
				/// </summary>
				public static bool TryGetVersion(IPrinter printer, out string result)
				{
					SendToPrinter(printer, GET_VERSION);

					var buffer = new byte[16];
					var length = printer.Read(buffer, 0, buffer.Length);

					result = length > 0
								? printer.Encoding.GetString(buffer, 0, length)
								: null;

					return result != null;
				}
				#endregion

				#endregion
			}

			public static class Dynamic
			{
				#region Constants

				#region Public constants
				public const string SET_COMMAND_MODE_SETTING = "\u001bia 1";
				public const string SET_DELIMITER = "^SS";
				public const string SET_FNC1_REPLACEMENT_SETTING = "^FC"; 
				public const string SET_LINE_FEED_TEXT = "^RC"; 
				public const string SET_LINE_SPACING = "^LS"; 
				public const string SET_NUMBER_OF_COPIES = "^CN"; 
				public const string SET_NUMBER_OF_COPIES_WITH_NUMBERING = "^NN";
				public const string SET_PREFIX_CHARACTER = "^CC";
				public const string SET_PRINT_QUALITY = "^QS";
				public const string SET_PRINT_START_NUM_CHARS_TRIGGER = "^PC"; 
				public const string SET_PRINT_START_TEXT_TRIGGER = "^PS"; 
				public const string SET_PRINT_START_TRIGGER = "^PT";
				public const string SET_QR_CODE_VERSION = "^QV"; 
				public const string SET_TEMPLATE = "^TS";
				#endregion
				#endregion

				#region Methods

				#region Public methods
				/// <summary>
				/// Returns the command text rather than sending it. Ptouch (3) gives ESC followed
				/// by "ia 1003", and Raster gives "ia 1001".
				/// </summary>
				public static string SetCommandMode(PrintMode value)
				{
					return string.Format(CultureInfo.InvariantCulture, "\u001bia 100{0}", (int)value);
				}
				#endregion

				#endregion
			}
		#endregion

		#endregion
	}
}
