/*
 * Builds CPCL printer command lines as strings, each ending in CR LF, for a caller to write to the
 * printer in order. CommandStartLine has to come first, because it stores the resolution that
 * every inch-to-dot conversion uses: the start-line height, the page width and the top-of-form. A
 * constructor flag picks the short or long name for the page-width, text and scaled-text commands,
 * and every other command has a single fixed form. Several methods return null when there is
 * nothing to send, so callers must skip null results. A nested helper rewrites text characters
 * before printing, choosing a plain or a wider substitution by how many locales are configured.
 */
using System;
using System.Drawing;
using System.Text;
using Vellalor.digiTICKET.Utilities;
using Math = System.Math;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
	// ReSharper disable InconsistentNaming
	internal class CpclCommands
	{
		/// <summary>
		/// Values are degrees, and SetRotation writes the integer value straight into the command.
		/// </summary>
		public enum Rotation
		{
			Normal = 0,
			Right = 90,
			Inverted = 180,
			Left = 270
		}

		public enum UnitOfMeasure
		{
			Dots   = 0,
			Inches = 1,
			Centimeter = 2,
			Millimeter = 3
		}

		public enum PrintMode
		{
			None    = 0,
			Label = 1,
			Journal = 2
		}

		public enum PaceMode
		{
			Off = 0,
			On = 1,
			Auto = 2
		}

		private const string END_OF_LINE = "\r\n";
		/// <summary>
		/// Templates with one, five, six or seven space-separated slots, each closing the line with
		/// CR LF.
		/// </summary>
		private const string FORMAT_PARAMETERS_1 = "{0}\r\n";
		private const string FORMAT_PARAMETERS_5 = "{0} {1} {2} {3} {4}\r\n";
		private const string FORMAT_PARAMETERS_6 = "{0} {1} {2} {3} {4} {5}\r\n";
		private const string FORMAT_PARAMETERS_7 = "{0} {1} {2} {3} {4} {5} {6}\r\n";

		private static readonly Encoding _OutputImageEncoding = Encoding.GetEncoding(850);

		private readonly bool _UseAbbreviatedCommands;
		/// <summary>
		/// Set only by CommandStartLine. Until then it holds the enum default, which converts to 0,
		/// so every inch-to-dot conversion yields 0.
		/// </summary>
		private CpclResolution _CpclResolution;

		public CpclCommands(bool useAbbreviatedCommands) {
			_UseAbbreviatedCommands = useAbbreviatedCommands;
		}

		/// <summary>
		/// Writes the header line: horizontal offset, the resolution twice (horizontal and
		/// vertical), the label height in dots and the copy count. For example, a resolution whose
		/// value is 200 and a height of 1.5 inches give 300 dots.
		/// </summary>
		public string CommandStartLine(ushort offsetX, CpclResolution cpclResolution, float heightInches, ushort quantity) {
			_CpclResolution = cpclResolution;
			return string.Format("!{0} {1} {2} {3} {4}{5}", offsetX, (int) cpclResolution, (int) cpclResolution, InchesToDots(heightInches), quantity, END_OF_LINE);
		}

		/// <summary>
		/// Multiplies inches by the stored resolution's integer value and rounds to the nearest
		/// dot. Math.Round sends halves to the even neighbour, so 2.5 dots become 2.
		/// </summary>
		private int InchesToDots(float value) {
			return (int) Math.Round(value * (int) _CpclResolution);
		}

		/// <summary>
		/// Shortcut that prints a single copy.
		/// </summary>
		public string CommandStartLine(ushort offsetX, CpclResolution cpclResolution, float heightInches) {
			return CommandStartLine(offsetX, cpclResolution, heightInches, 1);
		}

		public string SetUnitOfMeasure(UnitOfMeasure value) {
			switch (value) {
				case UnitOfMeasure.Inches:
					return string.Format(FORMAT_PARAMETERS_1, "IN-INCHES");
				case UnitOfMeasure.Millimeter:
					return string.Format(FORMAT_PARAMETERS_1, "IN-MILLIMETERS");
				case UnitOfMeasure.Centimeter:
					return string.Format(FORMAT_PARAMETERS_1, "IN-CENTIMETERS");
				case UnitOfMeasure.Dots:
					return string.Format(FORMAT_PARAMETERS_1, "IN-DOTS");
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Maps System.Drawing units onto the CPCL unit commands, with Display and Pixel both
		/// becoming dots. World, Point and Document have no CPCL counterpart and raise
		/// NotSupportedException, while undefined values get the out-of-range error.
		/// </summary>
		public string SetUnitOfMeasure(GraphicsUnit value) {
			switch (value) {
				case GraphicsUnit.Inch:
					return string.Format(FORMAT_PARAMETERS_1, "IN-INCHES");
				case GraphicsUnit.Millimeter:
					return string.Format(FORMAT_PARAMETERS_1, "IN-MILLIMETERS");
				case GraphicsUnit.Display:
				case GraphicsUnit.Pixel:
					return string.Format(FORMAT_PARAMETERS_1, "IN-DOTS");
				case GraphicsUnit.World:
				case GraphicsUnit.Point:
				case GraphicsUnit.Document:
					throw new NotSupportedException();
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// None yields null, meaning no mode line is emitted.
		/// </summary>
		public string SetPrintMode(PrintMode value) {
			switch (value) {
				case PrintMode.None:
					return null;
				case PrintMode.Label:
					return "LABEL" + END_OF_LINE;
				case PrintMode.Journal:
					return "JOURNAL" + END_OF_LINE;
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Only this command and the text commands honour the abbreviation flag.
		/// </summary>
		public string SetPageWidth(float widthInches) {
			return string.Format(_UseAbbreviatedCommands ? "PW {0}" + END_OF_LINE : "PAGE-WIDTH {0}" + END_OF_LINE, InchesToDots(widthInches));
		}

		/// <summary>
		/// Maps a fraction 0..1 linearly onto a tone from -99 to 200. For example, 0 gives -99, 1
		/// gives 200, and 0.5 gives 50.5, which rounds to 50. Values outside 0..1 throw.
		/// </summary>
		public string SetDarkness(float percentage) {
			if (percentage < 0 || percentage > 1) {
				throw new ArgumentOutOfRangeException("percentage");
			}
			int tone = (int) Math.Round(percentage * (300 - 1) - 99);
			return string.Format(FORMAT_PARAMETERS_1, string.Format("TONE {0}", tone));
		}

		public string SetPaceMode(PaceMode value) {
			switch (value) {
				case PaceMode.Off:
					return string.Format(FORMAT_PARAMETERS_1, "NO-PACE");
				case PaceMode.On:
					return string.Format(FORMAT_PARAMETERS_1, "PACE");
				case PaceMode.Auto:
					return string.Format(FORMAT_PARAMETERS_1, "AUTO-PACE");
				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Returns BAR-SENSE when true and null when false, so the false case sends nothing.
		/// </summary>
		public string SetHasQMark(bool value) {
			return value ? "BAR-SENSE" + END_OF_LINE : null;
		}

		public string SetTopOfForm(float inches) {
			return string.Format(FORMAT_PARAMETERS_1, "SET-TOF " + InchesToDots(inches));
		}

		/// <summary>
		/// Emits 2 for bold and 1 for normal weight.
		/// </summary>
		public string SetBold(bool value) {
			return "SETBOLD " + (value ? 2 : 1) + END_OF_LINE;
		}

		public string SetUnderline(bool value) {
			return value ? "UNDERLINE ON" + END_OF_LINE : "UNDERLINE OFF" + END_OF_LINE;
		}

		/// <summary>
		/// Converts the duration to eighths of a second, so 0.5 s gives BEEP 4. Zero or negative
		/// durations give null.
		/// </summary>
		public string Beep(TimeSpan value) {
			return value > TimeSpan.Zero ? "BEEP " + Math.Round(value.TotalSeconds*8.0) + END_OF_LINE : null;
		}
	
		public string SetBeginPage() {
			return "BEGIN-PAGE" + END_OF_LINE;
		}

		public string SetEndPage() {
			return "END-PAGE" + END_OF_LINE;
		}

		public string SetRotation(Rotation rotation) {
			return "LP-ORIENT " + (int) rotation + END_OF_LINE;
		}

		/// <summary>
		/// Uses the rectangle's corners as the two box points, where Right and Bottom are
		/// Left+Width and Top+Height. For example, (10,20,100,50) with thickness 2 gives BOX 10 20
		/// 110 70 2.
		/// </summary>
		public string DrawRectangle(System.Drawing.Rectangle rectangle, int thickness) {
			int x = rectangle.Left;
			int y = rectangle.Top;
			return "BOX " + x + " " + y + " " + rectangle.Right + " " + rectangle.Bottom + " " + thickness + END_OF_LINE;
		}

		/// <summary>
		/// Draws from the top-left to the bottom-right corner, so the rectangle serves only as a
		/// pair of endpoints.
		/// </summary>
		public string DrawLine(System.Drawing.Rectangle rectangle, int thickness) {
			return string.Format(FORMAT_PARAMETERS_6, "LINE", rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom, thickness);
		}

		/// <summary>
		/// Null or empty text gives null. Every rotation anchors the text at the rectangle's
		/// left-bottom corner, and only the command name changes. The font is written through its
		/// string form, size.Height fills the size slot, and size.Width is not used.
		/// </summary>
		public string DrawText(System.Drawing.Rectangle rectangle, CpclFontInfo fontText, Size size, Rotation rotation, string text) {
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			string commandName;
			Point point;
			switch (rotation) {
				case Rotation.Normal:
					commandName = _UseAbbreviatedCommands ? "T" : "TEXT";
					point = new Point(rectangle.Left, rectangle.Bottom);
					break;
				case Rotation.Right:
					commandName = _UseAbbreviatedCommands ? "T90" : "TEXT90";
					point = new Point(rectangle.Left, rectangle.Bottom);
					break;
				case Rotation.Inverted:
					commandName = _UseAbbreviatedCommands ? "T180" : "TEXT180";
					point = new Point(rectangle.Left, rectangle.Bottom);
					break;
				case Rotation.Left:
					commandName = _UseAbbreviatedCommands ? "T270" : "TEXT270";
					point = new Point(rectangle.Left, rectangle.Bottom);
					break;
				default:
					throw new ArgumentOutOfRangeException("rotation");
			}

			return string.Format(FORMAT_PARAMETERS_6, commandName, fontText, size.Height, point.X, point.Y, text);
		}

		/// <summary>
		/// Unlike DrawText, this writes the font id plus both width and height. Only the Normal and
		/// Right rotations have a scaled-text command; the other two throw NotSupportedException.
		/// </summary>
		public string ScaleScaledText(System.Drawing.Rectangle rectangle, CpclFontInfo fontText, Size size, Rotation rotation, string text) {
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			string commandName;
			switch (rotation) {
				case Rotation.Normal:
					commandName = _UseAbbreviatedCommands ? "ST" : "SCALE-TEXT";
					break;
				case Rotation.Right:
					commandName = _UseAbbreviatedCommands ? "VS" : "VSCALE-TEXT";
					break;
				case Rotation.Inverted:
				case Rotation.Left:
					throw new NotSupportedException(string.Format("Rotation of \"{0}\" is not supported", rotation));
				default:
					throw new ArgumentOutOfRangeException("rotation");
			}

			return string.Format(FORMAT_PARAMETERS_7, commandName, fontText.FontId, size.Width, size.Height, rectangle.Left, rectangle.Bottom, text);
		}

		/// <summary>
		/// Rewrites characters before they go to the printer.
		/// </summary>
		private static class CharacterSet
		{
			/// <summary>
			/// Cached on first read from the configured locale count and never evaluated again.
			/// </summary>
			private static bool? _IsReplaceLocalized;
			private static bool IsReplaceLocalized {
				get {
					if (!_IsReplaceLocalized.HasValue) {
						_IsReplaceLocalized = AppConfig.SupportedLocales.Count > 1;
					}
					return _IsReplaceLocalized.GetValueOrDefault();
				}
			}

			public static string FixTextValue(string value) {
				return IsReplaceLocalized ? ReplaceTextLocalized(value) : ReplaceTextNormal(value);
			}

			/// <summary>
			/// Single-locale path: only non-breaking spaces become ordinary spaces.
			/// </summary>
			private static string ReplaceTextNormal(string value) {
				return value.Replace('\u00A0' /* NBSP */, ' ');
			}

			/// <summary>
			/// Multi-locale path: replaces each listed character with a fixed code point and leaves
			/// all others unchanged. Each position is visited once, so a replacement that matches
			/// another case is not rewritten again; for example, Ú becomes the non-breaking space
			/// value and stays that way.
			/// </summary>
			private static string ReplaceTextLocalized(string value) {
				char[] charValue = value.ToCharArray();
				for (int index = 0; index < charValue.Length; index++) {
					char c = charValue[index];
					switch (c) {
						case '\u00A0': // NBSP -> SP
							charValue[index] = ' ';
							break;
						case '•':
							charValue[index] = '\u0083';
							break;
						case '…':
							charValue[index] = '\u0081';
							break;
						case '‰':
							charValue[index] = '\u0082';
							break;
						case '©':
							charValue[index] = '\u0085';
							break;
						case '§':
							charValue[index] = '\u0086';
							break;
						case '®':
							charValue[index] = '\u0087';
							break;
						case '°':
							charValue[index] = '\u0088';
							break;
						case '¶':
							charValue[index] = '\u0089';
							break;
						case 'Œ':
							charValue[index] = '\u008A';
							break;
						case 'œ':
							charValue[index] = '\u008B';
							break;
						case '¡':
							charValue[index] = '\u008C';
							break;
						case '«':
							charValue[index] = '\u008D';
							break;
						case '»':
							charValue[index] = '\u008E';
							break;
						case '¿':
							charValue[index] = '\u008F';
							break;
						case 'À':
							charValue[index] = '\u0090';
							break;
						case 'Á':
							charValue[index] = '\u0091';
							break;
						case 'Â':
							charValue[index] = '\u0092';
							break;
						case 'Æ':
							charValue[index] = '\u0093';
							break;
						case 'Ç':
							charValue[index] = '\u0094';
							break;
						case 'È':
							charValue[index] = '\u0095';
							break;
						case 'É':
							charValue[index] = '\u0096';
							break;
						case 'Ê':
							charValue[index] = '\u0097';
							break;
						case 'Ë':
							charValue[index] = '\u0098';
							break;
						case 'Í':
							charValue[index] = '\u0099';
							break;
						case 'Î':
							charValue[index] = '\u009A';
							break;
						case 'Ï':
							charValue[index] = '\u009B';
							break;
						case 'Ñ':
							charValue[index] = '\u009C';
							break;
						case 'Ó':
							charValue[index] = '\u009D';
							break;
						case 'Ô':
							charValue[index] = '\u009E';
							break;
						case 'Ù':
							charValue[index] = '\u009F';
							break;
						case 'Ú':
							charValue[index] = '\u00A0';
							break;
						case 'Û':
							charValue[index] = '\u00A1';
							break;
						case 'Ü':
							charValue[index] = '\u00A2';
							break;
						case 'à':
							charValue[index] = '\u00A3';
							break;
						case 'á':
							charValue[index] = '\u00A4';
							break;
						case 'â':
							charValue[index] = '\u00A5';
							break;
						case 'æ':
							charValue[index] = '\u00A6';
							break;
						case 'ç':
							charValue[index] = '\u00A7';
							break;
						case 'è':
							charValue[index] = '\u00A8';
							break;
						case 'é':
							charValue[index] = '\u00A9';
							break;
						case 'ê':
							charValue[index] = '\u00AA';
							break;
						case 'ë':
							charValue[index] = '\u00AB';
							break;
						case 'í':
							charValue[index] = '\u00AC';
							break;
						case 'î':
							charValue[index] = '\u00AD';
							break;
						case 'ï':
							charValue[index] = '\u00AE';
							break;
						case 'ñ':
							charValue[index] = '\u00AF';
							break;
						case 'ó':
							charValue[index] = '\u00B0';
							break;
						case 'ô':
							charValue[index] = '\u00B1';
							break;
						case 'ù':
							charValue[index] = '\u00B2';
							break;
						case 'ú':
							charValue[index] = '\u00B3';
							break;
						case 'û':
							charValue[index] = '\u00B4';
							break;
						case 'ü':
							charValue[index] = '\u00B5';
							break;
						case '™':
							charValue[index] = '\u0084';
							break;
						case '№':
							charValue[index] = '\u00B6';
							break;
					}
				}
				return new string(charValue);
			}
		}
	}
}
