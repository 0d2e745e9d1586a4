using System;
using System.Globalization;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Printer;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands {
	/// <summary>
	/// Defines the supported Commands for the PTouchTemplateMode found on the RJ-4030/4030Ai printer.
	/// </summary>
	/// <remarks>
	/// Each command is broken out into its correct group.
	///		- Static/Setting commands alter the behavior of the printer that need to persist until the printer is repowered.
	///		- Dynamic/Control commands alter the behavior of the printer only while it is active.
	/// </remarks>
	internal static class PTouchTemplateCommands {
		/// <summary>
		/// Prefix byte for escape-led commands; the P-touch template commands in this class begin
		/// with '^' instead, and SetCommandMode writes the escape inline rather than using this.
		/// </summary>
		private const string ESC = "\x1B"; //escape
		/// <summary>
		/// The elements of commands that are settings.
		/// </summary>
		public static class Static {
			/// <summary>
			/// Starts printing.
			/// </summary>
			public const string START_PRINTING = "^FF";
			/// <summary>
			/// Inserts a specified text field into the current object.
			/// </summary>
			public const string DIRECTLY_INSERT_OBJECT = "^DI";
			/// <summary>
			/// Performs paper transport by a specified distance, with cutting.
			/// </summary>
			public const string FEED_PAPER = "^OP";
			/// <summary>
			/// Select a specified object in the template, specified by name.
			/// </summary>
			public const string SELECT_OBJECT_BY_NAME = "^ON";
			/// <summary>
			/// Select a specified object in the template, specified by number.
			/// </summary>
			public const string SELECT_OBJECT_BY_NUMBER = "^OS";
			/// <summary>
			/// Obtains the printer status information
			/// </summary>
			public const string GET_STATUS = "^SR";
			/// <summary>
			/// Obtains the printer version information
			/// </summary>
			public const string GET_VERSION = "^VR";
			/// <summary>
			/// Reinitializes the printer, setting it to the factory settings when the power is turned on.
			/// </summary>
			/// <remarks>The settings set by commands until this is used again will be saved in the printer memory after the power is turned off.</remarks>
			public const string INITIALIZE = "^II";
			/// <summary>
			/// Initializes the label thats being printed
			/// </summary>
			public const string INITIALIZE_TEMPLATE_DATA = "^ID";
			/// <summary>
			/// Specifies a line-feed when printing viaCAT&P-touch.
			/// </summary>
			public const string LINE_FEED = "^CR";
			/// <summary>
			/// Sets up the printer's internal auto-cutter.
			/// </summary>
			public const string SET_CUT_OPTIONS = "^CO";

			/// <summary>
			/// Starts printing.
			/// </summary>
			public static void StartPrinting(IPrinter printer) {
				// Each send here, like every other, blocks for the pause in SendToPrinter before
				// returning.
				SendToPrinter(printer, Static.START_PRINTING);
			}
			/// <summary>
			/// Inserts a specified text field into the current object.
			/// </summary>
			public static void DirectlyInsertObject(IPrinter printer, string text) {
				// The length goes out as four lowercase hex digits, so a 20-character text becomes
				// "^DI0014" followed by the text. The count is UTF-16 chars, not encoded bytes,
				// and text must not be null.
				var command = string.Format(CultureInfo.InvariantCulture, "{0}{1:x4}{2}", Static.DIRECTLY_INSERT_OBJECT, text.Length, text);
				SendToPrinter(printer, command);
			}
			/// <summary>
			/// The number is written in decimal with no padding, so 1 gives "^OP1".
			/// </summary>
			private static void FeedPaper(IPrinter printer, int parameter) {
				SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}", Static.FEED_PAPER, parameter));
			}
			/// <summary>
			/// Performs paper transport by a specified distance, with cutting.
			/// </summary>
			public static void FeedPaperOneInch(IPrinter printer) {
				// Parameter 1 is the one-inch feed choice used by this class.
				FeedPaper(printer, 1);
			}
			/// <summary>
			/// Performs paper transport by a specified distance, with cutting.
			/// </summary>
			public static void FeedPaperOneLabel(IPrinter printer) {
				// Parameter 2 is the one-label feed choice used by this class.
				FeedPaper(printer, 2);
			}
			/// <summary>
			/// Select a specified object in the template, specified by name.
			/// </summary>
			public static void SelectObject(IPrinter printer, string name) {
				// The name is ended with a NUL character, so the name itself must not contain one.
				SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}\0", Static.SELECT_OBJECT_BY_NAME, name));
			}
			/// <summary>
			/// Select a specified object in the template, specified by number.
			/// </summary>
			public static void SelectObject(IPrinter printer, byte number) {
				// The number is sent as exactly two digits, so values above 99 cannot be encoded
				// and are rejected.
				if (number > 99) { throw new ArgumentOutOfRangeException("number"); }
				// Zero-padded to two digits and NUL-ended, e.g. 7 gives "^OS07\0".
				SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1:00}\0", Static.SELECT_OBJECT_BY_NUMBER, number));
			}
			/// <summary>
			/// Specifies a line-feed when printing viaCAT&P-touch.
			/// </summary>
			public static void LineFeed(IPrinter printer) {
				SendToPrinter(printer, Static.LINE_FEED);
			}
			/// <summary>
			/// Sets up the printer's internal auto-cutter.
			/// </summary>
			public static void SetCutOptions(IPrinter printer, bool autoCut, byte autoCutLabelNumber, bool cutAtEnd) {
				// The label count fills a fixed two-digit field, so it is limited to 0-99.
				if (autoCutLabelNumber > 99) { throw new ArgumentOutOfRangeException("autoCutLabelNumber"); }
				// Layout is flag, two-digit count, flag: autoCut true, 5, cutAtEnd false gives
				// "^CO1050".
				SendToPrinter(printer, string.Format(CultureInfo.InvariantCulture, "{0}{1}{2:00}{3}", Static.SET_CUT_OPTIONS, BoolToBinary(autoCut), autoCutLabelNumber, BoolToBinary(cutAtEnd)));
			}
			/// <summary>
			/// Reinitializes the printer, setting it to the factory settings when the power is turned on.
			/// </summary>
			/// <remarks>The settings set by commands until this is used again will be saved in the printer memory after the power is turned off.</remarks>
			public static void Initialize(IPrinter printer) {
				SendToPrinter(printer, Static.INITIALIZE);
			}
			/// <summary>
			/// Initializes the label thats being printed
			/// </summary>
			public static void InitializeTemplateData(IPrinter printer) {
				SendToPrinter(printer, Static.INITIALIZE_TEMPLATE_DATA);
			}
			/// <summary>
			/// Obtains the printer status information
			/// </summary>
			public static bool TryGetStatus(IPrinter printer, out PrinterStatus result) {
				SendToPrinter(printer, Static.GET_STATUS);

				// A status reply is 32 bytes; TryParse fails on any other count, so a short read
				// is reported as failure and not partly parsed.
				var bytes = new byte[32];
				var count = printer.Read(bytes, 0, bytes.Length);

				return PrinterStatus.TryParse(bytes, 0, count, out result);
			}
			/// <summary>
			/// Obtains the printer version information
			/// </summary>
			public static bool TryGetVersion(IPrinter printer, out string result) {
				SendToPrinter(printer, Static.GET_VERSION);

				// A reply longer than this buffer is cut off at 16 bytes.
				var bytes = new byte[16]; //16 is just a guess, but will be big enough
				var count = printer.Read(bytes, 0, bytes.Length);

				// A read of zero bytes is treated as no version rather than an empty string.
				result = (count > 0) ? printer.Encoding.GetString(bytes, 0, count) : null;

				return (result != null);
			}
		}
		/// <summary>
		/// The elements of commands that are controls.
		/// </summary>
		public static class Dynamic {
			/// <summary>
			/// Setup the printer to handle the commands in a specified method
			/// </summary>
			public const string SET_COMMAND_MODE_SETTING = "\x1Bia 1";
			/// <summary>
			/// Specify the characters to be used as "prefix character", "prefix character (Start Code B)" used with each command.
			/// </summary>
			public const string SET_PREFIX_CHARACTER = "^CC";
			/// <summary>
			/// Set the data string delimiter that indicates the boundary of data items when using the printer's built-in bar code and/or RFID functionality
			/// </summary>
			public const string SET_DELIMITER = "^SS";
			/// <summary>
			/// Set the replacement string for FNC1 transmitted from some bar-code readers, and transmit it underCAT.&P-touch Template mode.
			/// </summary>
			public const string SET_FNC1_REPLACEMENT_SETTING = "^FC";
			/// <summary>
			/// Sets the text shown at the time of a line feed
			/// </summary>
			public const string SET_LINE_FEED_TEXT = "^RC";
			/// <summary>
			/// Selects the line spacing for the printer.
			/// </summary>
			public const string SET_LINE_SPACING = "^LS";
			/// <summary>
			/// Prints the label
			/// </summary>
			public const string SET_NUMBER_OF_COPIES = "^CN";
			/// <summary>
			/// Prints the label with the instruction to append numerals to the end of the POS data and print the label.
			/// </summary>
			public const string SET_NUMBER_OF_COPIES_WITH_NUMBERING = "^NN";
			/// <summary>
			/// Selects the desired print quality—the speed of printer
			/// </summary>
			public const string SET_PRINT_QUALITY = "^QS";
			/// <summary>
			/// Sets the encoding of the data to be transmitted viaCAT&P-touch-Template mode
			/// </summary>
			public const string SET_PRINT_START_NUM_CHARS_TRIGGER = "^PC";
			/// <summary>
			/// Sets the printing start trigger character string using a string byte number specification viaCAT&P-touch-Template mode.
			/// </summary>
			public const string SET_PRINT_START_TEXT_TRIGGER = "^PS";
			/// <summary>
			/// Sets the printing start trigger
			/// </summary>
			public const string SET_PRINT_START_TRIGGER = "^PT";
			/// <summary>
			/// Sets the QR code version to use when generating barcodes on the label.
			/// </summary>
			public const string SET_QR_CODE_VERSION = "^QV";
			/// <summary>
			/// Replaces the template for printing.
			/// </summary>
			public const string SET_TEMPLATE = "^TS";

			/// <summary>
			/// Setup the printer to handle the commands in a specified method
			/// </summary>
			public static string SetCommandMode(PrintMode value) {
				// The enum value is appended as a decimal number after "100", so a mode of 2 gives
				// ESC "ia 1002".
				return string.Format(CultureInfo.InvariantCulture, "\x1Bia 100{0}", (int)value);
			}
		}

		/// <summary>
		/// Commands carry flags as the digits 0 and 1.
		/// </summary>
		private static byte BoolToBinary(bool value) { return (byte)(value ? 1 : 0); }
		/// <summary>
		/// Every command goes through here, so each one needs an open printer and costs at least
		/// 300 ms.
		/// </summary>
		private static void SendToPrinter(IPrinter printer, string command) {
			if (printer == null) { throw new ArgumentNullException("printer"); }
			if (!printer.IsOpen) { throw new ArgumentException("Printer is not open", "printer"); }
			// The pause after every write keeps the sender from getting ahead of the printer;
			// removing it leads to failed prints.
			printer.Write(command);
			//We have noticed that printing is failing and controller is showing signs that it is running through the entire command batch faster than the printer is prepared to receive the commands.
			Thread.Sleep(300);
		}
	}
}
