using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;

namespace System.Drawing {
	public static class CompactFrameworkAdaptationExtends {



		#region Color extensions


		/// <summary>
		/// Gets the hue-saturation-brightness (HSB) brightness value for this System.Drawing.Color structure.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static float GetBrightness(this Color source) {
			// Channels are scaled to 0..1, and brightness is the midpoint of the largest and
			// smallest channel. For example, pure red (255,0,0) gives (1 + 0) / 2 = 0.5.
			var r = (float)source.R / 255.0f;
			var g = (float)source.G / 255.0f;
			var b = (float)source.B / 255.0f;

			float max, min;
			max = r;
			min = r;

			if (g > max) max = g;
			if (b > max) max = b;

			if (g < min) min = g;
			if (b < min) min = b;

			return (max + min) / 2;
		}



		/// <summary>
		/// Gets the hue-saturation-brightness (HSB) hue value, in degrees, for this System.Drawing.Color
		/// structure.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static float GetHue(this Color source) {
			var _hue = 0.0f;

			var colorPixelR = source.R;
			var colorPixelG = source.G;
			var colorPixelB = source.B;

			// Grey colors, where all channels are equal, return hue 0. This also prevents the
			// division by a zero delta below.
			if ((colorPixelR == colorPixelG) && (colorPixelG == colorPixelB)) {
				return 0.0f;
			}

			var r = (float)source.R / 255.0f;
			var g = (float)source.G / 255.0f;
			var b = (float)source.B / 255.0f;

			var max = r;
			var min = r;

			if (g > max) max = g;
			if (b > max) max = b;

			if (g < min) min = g;
			if (b < min) min = b;

			var delta = max - min;
			// Hue is the standard six-sector formula, chosen by which channel is largest. Red
			// checked first wins ties with green or blue.
			if (r == max) _hue = ((g - b) / delta);
			else if (g == max) _hue = 2 + ((b - r) / delta);
			else if (b == max) _hue = 4 + ((r - g) / delta);

			// Sector units are converted to degrees. A negative result from the red sector wraps
			// into 0..360, for example (255,0,128) gives about -30.1 and then 329.9.
			_hue *= 60;
			if (_hue < 0) _hue += 360;

			return _hue;
		}



		/// <summary>
		/// Gets the hue-saturation-brightness (HSB) saturation value for this System.Drawing.Color structure.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static float GetSaturation(this Color source) {
			var r = (float)source.R / 255.0f;
			var g = (float)source.G / 255.0f;
			var b = (float)source.B / 255.0f;

			float _saturation = 0.0f;

			float max, min;
			max = r;
			min = r;


			if (g > max) max = g;
			if (b > max) max = b;

			if (g < min) min = g;
			if (b < min) min = b;

			// Equal max and min, meaning grey, leaves saturation at 0 and avoids a zero divisor.
			if (max != min) {
				var l = (max + min) / 2;
				// The divisor depends on whether lightness is at most 0.5. For example, (255,0,0)
				// has l = 0.5 and saturation 1 / 1 = 1, while a lighter color uses 2 - max - min
				// instead.
				if (l <= 0.5) _saturation = (max - min) / (max + min);
				else _saturation = (max - min) / (2 - max - min);
			}

			return _saturation;
		}

		#endregion



		#region Rectangle extensions


		/// <summary>
		/// Marked obsolete as an error, so any call to this overload fails to compile. Rectangle is
		/// a struct passed by value, so the offset is applied only to the local copy.
		/// </summary>
		[Obsolete("You must use Offset(x, y)", true)]
		public static void Offset(this Rectangle rectangle, Point pos) {
			rectangle.Offset(pos.X, pos.Y);
		}


		#endregion



		#region Color extensions


		/// <summary>
		/// Converts a  System.Drawing.Color structure to the known color value.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static KnownColor ToKnownColor(this Color source) {
			return ColorTranslator.GetKnownColor(source);
		}

		#endregion



		#region Graphics extensions


		/// <summary>
		/// The method has no effect in multi-threaded environment.
		/// Forces execution of all pending graphics operations and returns immediately without
		/// waiting for the operations to finish.
		/// </summary>
		/// <param name="source"></param>
		public static void Flush(this Graphics source) { }

		/// <summary>
		/// The vertical DPI is read once when the class is first used and shared by GetHeight(Font)
		/// for all later calls.
		/// </summary>
		private static readonly int _DpiY = System.Native.Win32.GetDpi().Height;




		/// <summary>
		/// A height of 999999 stands for an unbounded height, so only the width constrains
		/// wrapping.
		/// </summary>
		public static SizeF MeasureString(this Graphics source, string text, Font font, int width) {
			int chars, lines;
			return MeasureString(source, text, font, new SizeF((float)width, 999999), new StringFormat(), StringTrimming.Character, out chars, out lines);
		}

		public static SizeF MeasureString(this Graphics source, string text, Font font, int width, StringFormat format) {
			int chars, lines;
			return MeasureString(source, text, font, new SizeF((float)width, 999999), format, StringTrimming.Character, out chars, out lines);
		}

		/// <summary>
		/// The origin does not affect the measurement. The area is unbounded in both directions, so
		/// the text is measured as a single unwrapped line.
		/// </summary>
		public static SizeF MeasureString(this Graphics source, string text, Font font, PointF origin, StringFormat stringFormat) {
			int chars, lines;
			return MeasureString(source, text, font, new SizeF(999999, 999999), stringFormat, StringTrimming.Character, out chars, out lines);
		}

		public static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea) {
			int chars, lines;
			return MeasureString(source, text, font, layoutArea, new StringFormat(), StringTrimming.Character, out chars, out lines);
		}

		public static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea, StringFormat stringFormat) {
			int chars, lines;
			return MeasureString(source, text, font, layoutArea, stringFormat, StringTrimming.Character, out chars, out lines);
		}

		private static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea, StringFormat stringFormat, StringTrimming trimming) {
			int chars, lines;
			return MeasureString(source, text, font, layoutArea, stringFormat, trimming, out chars, out lines);
		}

		/// <summary>
		/// Measures how much horizontal and vertical space the string might occupy with the specified font and formatting parameters.
		/// Space is also reserved for kerning at the beginning and end of the string.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="text">The String to measure.</param>
		/// <param name="font">The Font object used for measuring the string.</param>
		/// <param name="layoutArea">Limits the resulting measurements of the string. The horizontal component limits the maximum width. The vertical component limits the maximum height.</param>
		/// <param name="stringFormat">The string format used for measuring the string.</param>
		/// <param name="charactersFitted">The number of characters that fit in the area.</param>
		/// <param name="linesFilled">The number of text lines that fit in the area.</param>
		/// <returns></returns>
		public static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled) {
			return MeasureString(source, text, font, layoutArea, stringFormat, StringTrimming.Character, out charactersFitted, out linesFilled);
		}

		/// <summary>
		/// Character trimming is the default the public overloads pass down to this routine.
		/// </summary>
		private static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea, StringFormat stringFormat, StringTrimming trimming, out int charactersFitted, out int linesFilled) {
			IList<TextSegment> lines;
			var result = MeasureString(source, text, font, layoutArea, stringFormat, trimming, out lines);

			// The count uses the trimmed text where one exists, otherwise the raw line text.
			// Whitespace dropped at line breaks by ApplyWrap is not included in the count.
			charactersFitted = lines.Sum(x => (x.TrimText ?? x.RawText).Length);
			linesFilled = lines.Count;

			return result;
		}

		/// <summary>
		/// One laid-out line. RawText and RawWidth are fixed when wrapping. TrimText and FinalWidth
		/// are filled in later by the measuring step.
		/// </summary>
		private class TextSegment {
			public string RawText { get; private set; }
			public float RawWidth { get; private set; }

			public string TrimText { get; set; }
			public float FinalWidth { get; set; }

			public TextSegment(string text, float width) {
				RawText = text;
				RawWidth = width;
			}
		}

		/// <summary>
		/// Core measuring routine that the public overloads funnel into. It returns the overall
		/// size and hands back the laid-out lines so callers can count characters or draw line by
		/// line. The steps run in a fixed order: swap axes for vertical text, measure once
		/// unwrapped, wrap or keep as one line, trim, clip widths, then clip height and swap back.
		/// </summary>
		private static SizeF MeasureString(this Graphics source, string text, Font font, SizeF layoutArea, StringFormat stringFormat, StringTrimming trimming, out IList<TextSegment> lines) {
			// Null or empty text gives an empty line list and a zero size before the font is
			// checked, so a null font is not reported for empty text.
			if (string.IsNullOrEmpty(text)) {
				lines = new List<TextSegment>();
				return new SizeF(0, 0);
			}

			if (font == null) {
				throw new ArgumentNullException("font");
			}

			// With DirectionVertical the layout width and height are swapped here and the result
			// is swapped back at the end. Every step between works as if the text were horizontal.
			var rotation = (stringFormat.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
			if (rotation) {
				layoutArea = new SizeF(layoutArea.Height, layoutArea.Width);
			}

			// The unwrapped single-call measurement is kept. Its width decides whether wrapping is
			// needed, and its height minus one font row gives the padding the platform adds around
			// text.
			var rawSize = source.MeasureString(text, font);
			var rowHeight = GetHeight(font, source);	// UGLY HACK
			// padSize is added once to the total height, not once per line. For example,
			// rawSize.Height 18 with a row height of 16 gives padSize 2, so three lines measure 3
			// * 16 + 2 = 50.
			var padSize = rawSize.Height - GetHeight(font, source);

			SizeF finalSize;

			// If the whole text fits the layout width it stays as one line at its natural width.
			// No trimming or width clipping is applied in this case.
			if (rawSize.Width <= layoutArea.Width) {
				lines = new[] { new TextSegment(text, rawSize.Width) };
				lines[0].FinalWidth = rawSize.Width;
			}else{
				// NoWrap keeps the text as a single over-wide line, which the trimming and
				// clipping steps below then narrow.
				if ((stringFormat.FormatFlags & StringFormatFlags.NoWrap) != 0) {
					lines = new[] { new TextSegment(text, rawSize.Width) };
				}else{
					lines = ApplyWrap(source, text, font, layoutArea.Width);
				}



				// Only lines wider than the layout get TrimText. Narrower lines keep their raw
				// width, so TrimText stays null for them and later code falls back to RawText.
				if (trimming != StringTrimming.None) {
					foreach (var line in lines) {
						if (line.RawWidth > layoutArea.Width) {
							var newText = ReformatTextForTrimming(line.RawText, stringFormat.Alignment, trimming);
							line.TrimText = newText;
							// The trimmed text is measured again because its width can differ from
							// the raw line's width.
							line.FinalWidth = source.MeasureString(newText, font).Width;
						}else {
							line.FinalWidth = line.RawWidth;
						}
					}
				}else {
					foreach (var line in lines) {
						line.FinalWidth = line.RawWidth;
					}
				}



				// Without NoClip each line's width is capped at the layout width. With NoClip an
				// over-wide line keeps its full width in the result.
				if ((stringFormat.FormatFlags & StringFormatFlags.NoClip) == 0) {
					foreach (var line in lines) {
						line.FinalWidth = Math.Min(line.FinalWidth, layoutArea.Width);
					}
				}
			}




			// The widest line sets the result width. lines is never empty here, because the text
			// is non-empty and both the single-line path and ApplyWrap add at least one segment.
			var finalWidth = lines.Max(x => x.FinalWidth);
			// The height is the line count times the font row height plus the single padding, for
			// example 4 * 16 + 2 = 66.
			var rawHeight = lines.Count * rowHeight + padSize;
			float finalHeight;
			if (rawHeight <= layoutArea.Height) {
				finalHeight = rawHeight;
			}else{
				// NoClip lets the height exceed layoutArea.Height. Otherwise the height is capped
				// at it, so 66 in a 40-high area reports 40.
				if ((stringFormat.FormatFlags & StringFormatFlags.NoClip) != 0) {
					finalHeight = rawHeight;
				}else{
					finalHeight = Math.Min(layoutArea.Height, rawHeight);
				}
			}

			// This undoes the earlier axis swap so the result is expressed in the caller's
			// orientation.
			if (rotation) {
				var temp = finalWidth;
				finalWidth = finalHeight;
				finalHeight = temp;
			}

			return new SizeF(finalWidth, finalHeight);
		}

		/// <summary>
		/// Rearranges a line's characters according to the alignment and trimming mode. Ellipsis
		/// modes are rejected before any other check, even when the alignment is Near.
		/// </summary>
		private static string ReformatTextForTrimming(string text, StringAlignment alignment, StringTrimming trimming) {
			if (trimming == StringTrimming.EllipsisCharacter || trimming == StringTrimming.EllipsisWord || trimming == StringTrimming.EllipsisPath) {
				throw new NotSupportedException();
			}


			string result;

			// Near alignment, or no trimming, returns the text unchanged.
			if (trimming == StringTrimming.None || alignment == StringAlignment.Near) {
				result = text;
			} else if (alignment == StringAlignment.Far) {
				// Far alignment returns the characters in reverse order, for example "abc" becomes
				// "cba".
				result = new string(text.ToCharArray().Reverse().ToArray());
			} else {
				// ReSharper disable SwitchStatementMissingSomeCases
				var textArray = new char[text.Length];
				switch (trimming) {
					// Center with Character trimming fills the array from the end, alternating
					// characters taken from the end and from the start of the text. For example,
					// "abcd" gives arr[3]='d', arr[2]='a', arr[1]='c', arr[0]='b', which is
					// "bcad".
					case StringTrimming.Character:
						var i = text.Length-1;
						for (var j=0; j<text.Length/2; j++) {
							textArray[i-j*2  ] = text[i-j];
							textArray[i-j*2-1] = text[  j];
						}
						break;

					// Center with Word trimming also fills the array from the end. It alternates a
					// run copied from the end of the text up to a whitespace with a run copied
					// from the start up to a whitespace.
					case StringTrimming.Word:
						var iLast = textArray.Length-1;
						var iBegin = 0;
						var index  = text.Length-1;
						while (iLast>-1) {
							var isWhiteSpaceExist = false;

							while (iLast>-1) {
								while (char.IsWhiteSpace(text[index]) && iLast > -1) {
									textArray[iLast--] = text[index--];
									isWhiteSpaceExist = true;
								}
								if (isWhiteSpaceExist) break;
								textArray[iLast--] = text[index--];
							}

							isWhiteSpaceExist = false;
							while (iLast>-1) {
								while (char.IsWhiteSpace(text[iBegin]) && iLast > -1) {
									textArray[iLast--] = text[iBegin++];
									isWhiteSpaceExist = true;
								}
								if (isWhiteSpaceExist) break;
								textArray[iLast--] = text[iBegin++];
							}
						}
						break;

					// Center alignment with any other trimming mode throws
					// ArgumentOutOfRangeException.
					default:
						throw new ArgumentOutOfRangeException("trimming");
						// ReSharper restore SwitchStatementMissingSomeCases
				}

				result = new string(textArray);
			}

			return result;
		}

		/// <summary>
		/// Greedy word wrap. Each pass cuts one line off the front of the remaining text at a
		/// whitespace position and then skips the whitespace that follows. Every segment includes
		/// its trailing whitespace character.
		/// </summary>
		private static IList<TextSegment> ApplyWrap(Graphics source, string text, Font font, float layoutWidth) {
			IList<TextSegment> lines = new List<TextSegment>();

			var remainText = text;
			while (remainText.Length > 0) {
				var segmentEndsIndex = -1;
				var segmentWidth = -1.0f;

				var remainWidth = source.MeasureString(remainText, font).Width;
				// This is a proportional first guess at where the break falls, to avoid measuring
				// from the start. For example, a 300-wide remainder of 60 characters in a 100-wide
				// layout starts scanning at index 20.
				var quickRoughIndex = (int)(layoutWidth / remainWidth * remainText.Length);
				var initFrom = Math.Max(quickRoughIndex,0);
				if (remainWidth <= layoutWidth) {
					segmentEndsIndex = remainText.Length - 1;
					segmentWidth = remainWidth;
				}
				// The forward scan keeps extending to later whitespace while the prefix up to and
				// including it still fits. It stops at the first prefix that is too wide.
				for (var i=initFrom; i<remainText.Length; i++) {
					if (!char.IsWhiteSpace(remainText[i])) continue;

					var width = source.MeasureString(remainText.Substring(0, i+1), font).Width;
					if (width > layoutWidth) break;

					segmentEndsIndex = i;
					segmentWidth = width;
				}

				// If no whitespace at or after the guess fits, the scan goes backward from just
				// before the guess for the last whitespace whose prefix is strictly narrower than
				// the layout.
				if (segmentEndsIndex == -1) {
					for (var i=Math.Min(quickRoughIndex, remainText.Length)-1; i>=0; i--) {
						if (!char.IsWhiteSpace(remainText[i])) continue;

						var width = source.MeasureString(remainText.Substring(0, i+1), font).Width;
						if (width >= layoutWidth) continue;

						segmentEndsIndex = i;
						segmentWidth = width;
						break;
					}

					// If no fitting whitespace exists at all, the whole remainder becomes one line
					// at its full width. Later trimming or clipping then deals with the overflow.
					if (segmentEndsIndex == -1) {
						segmentEndsIndex = remainText.Length -1;
						segmentWidth = remainWidth;
					}
				}
				// The segment keeps its measured width so the caller can compare it with the
				// layout width without measuring again.
				lines.Add(new TextSegment(remainText.Substring(0, segmentEndsIndex+1), segmentWidth));


				// Whitespace after the break is skipped, so the next line starts at a
				// non-whitespace character. If only whitespace remains, the loop ends.
				var nextStartsIndex = -1;
				for (var i=segmentEndsIndex+1; i<remainText.Length; i++) {
					if (!char.IsWhiteSpace(remainText[i])) {
						nextStartsIndex = i;
						break;
					}
				}

				// Each pass shortens remainText by at least one character, which guarantees the
				// loop ends.
				remainText = nextStartsIndex > -1 ? remainText.Substring(nextStartsIndex) : string.Empty;
			}

			return lines;
		}

		#endregion



		#region DrawLine



		/// <summary>
		/// Draws a line connecting the two points specified by the coordinate pairs.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">Pen that determines the color, width, and style of the line.</param>
		/// <param name="point1">PointF structure that represents the first point to connect</param>
		/// <param name="point2">PointF structure that represents the second point to connect</param>
		public static void DrawLine(this Graphics source, Pen pen, Point point1, Point point2) {
			source.DrawLine(pen, point1.X, point1.Y, point2.X, point2.Y);
		}

		/// <summary>
		/// Draws a line connecting the two points specified by the coordinate pairs.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">Pen that determines the color, width, and style of the line.</param>
		/// <param name="point1">PointF structure that represents the first point to connect</param>
		/// <param name="point2">PointF structure that represents the second point to connect</param>
		public static void DrawLine(this Graphics source, Pen pen, PointF point1, PointF point2) {
			DrawLine(source, pen, Cast(point1), Cast(point2));
		}

		/// <summary>
		/// Draws a line connecting the two points specified by the coordinate pairs.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">System.Drawing.Pen that determines the color, width, and style of the line.</param>
		/// <param name="x1">The x-coordinate of the first point to connect.</param>
		/// <param name="y1">The y-coordinate of the first point to connect.</param>
		/// <param name="x2">The x-coordinate of the second point to connect.</param>
		/// <param name="y2">The y-coordinate of the second point to connect.</param>
		public static void DrawLine(this Graphics source, Pen pen, float x1, float y1, float x2, float y2) {
			source.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
		}

		/// <summary>
		/// Draws a series of line segments that connect an array of System.Drawing.PointF structures.
		/// </summary>
		/// <param name="graphics">The System.Drawing.Graphics object to draw the lines on.</param>
		/// <param name="pen">The System.Drawing.Pen159 object that determines the color, width, and style of the line.</param>
		/// <param name="points">The array of System.Drawing.PointF structures that represent the points to connect.</param>
		public static void DrawLines(this Graphics graphics, Pen pen, PointF[] points) {
			if (points == null) {
				throw new ArgumentNullException("points");
			}

			graphics.DrawLines(pen, Cast(points));
		}

		/// <summary>
		/// All float-to-int casts in these helpers truncate toward zero rather than round, so 2.9
		/// becomes 2 and -0.5 becomes 0. Shapes can therefore shift by up to one pixel.
		/// </summary>
		private static Point[] Cast(PointF[] value) {
			return value.Select(x => Cast(x)).ToArray();
		}

		private static Point Cast(PointF value) {
			return new Point((int)value.X, (int)value.Y);
		}

		private static Rectangle Cast(RectangleF value) {
			// Width and height are truncated separately from the position, so the right edge is
			// not preserved. For example, X 0.5 with Width 2.9 maps to 0 and 2.
			return new Rectangle((int)value.X, (int)value.Y, (int)value.Width, (int)value.Height);
		}

		private static RectangleF Cast(Rectangle value) {
			// The Rectangle is converted to a RectangleF implicitly when returned.
			return new Rectangle(value.X, value.Y, value.Width, value.Height);
		}

		private static Rectangle[] Cast(RectangleF[] value) {
			return value.Select(x => Cast(x)).ToArray();
		}
		#endregion DrawLine


		#region DrawRectangle


		/// <summary>
		/// Draws a rectangle specified by a coordinate pair, a width, and a height.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="pen">System.Drawing.Pen that determines the color, width, and style of the rectangle.</param>
		/// <param name="x1">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="y1">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
		/// <param name="width">The width of the rectangle to draw.</param>
		/// <param name="height">The height of the rectangle to draw.</param>
		public static void DrawRectangle(this Graphics source, Pen pen, float x1, float y1, float width, float height) {
			source.DrawRectangle(pen, (int)x1, (int)y1, (int)width, (int)height);
		}

		/// <summary>
		/// Draws a series of rectangles.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">
		/// System.Drawing.Pen that determines the color, width, and style of the rectangles.
		/// </param>
		/// <param name="rects">Array of System.Drawing.Rectangle structures that represent the rectangles to draw.</param>
		public static void DrawRectangles(this Graphics source, Pen pen, Rectangle[] rects) {
			foreach (var rect in rects) {
				source.DrawRectangle(pen, rect);
			}
		}

		/// <summary>
		/// Draws a series of rectangles.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">
		/// System.Drawing.Pen that determines the color, width, and style of the rectangles.
		/// </param>
		/// <param name="rects">Array of System.Drawing.Rectangle structures that represent the rectangles to draw.</param>
		public static void DrawRectangles(this Graphics source, Pen pen, RectangleF[] rects) {

			foreach (var rect in rects) {
				source.DrawRectangle(pen, (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
			}
		}
		#endregion DrawRectangle


		#region DrawEllipse

		/// <summary>
		/// Draws an ellipse defined by a bounding CF_Rectangle structure.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">
		/// System.Drawing.Pen that determines the color, width, and style of the ellipse.
		/// </param>
		/// <param name="rect">
		/// CF_Rectangle structure that defines the boundaries of the ellipse.
		/// </param>
		public static void DrawEllipse(this Graphics source, Pen pen, RectangleF rect) {
			source.DrawEllipse(pen, (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
		}


		/// <summary>
		/// Draws an ellipse defined by a bounding rectangle specified by coordinates and dimensions.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">
		/// System.Drawing.Pen that determines the color, width, and style of the ellipse.
		/// </param>
		/// <param name="x">
		/// The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.
		/// </param>
		/// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
		/// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
		public static void DrawEllipse(this Graphics source, Pen pen, float x, float y, float width, float height) {
			source.DrawEllipse(pen, (int)x, (int)y, (int)width, (int)height);
		}
		#endregion DrawEllipse


		#region DrawPolygon


		/// <summary>
		/// Draws a polygon defined by an array of points.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pen">
		/// System.Drawing.Pen that determines the color, width, and style of the polygon.
		/// </param>
		/// <param name="points">
		/// Array of System.Drawing.PointF structures that represent the vertices of the polygon.
		/// </param>
		public static void DrawPolygon(this Graphics source, Pen pen, PointF[] points) {
			source.DrawPolygon(pen, Cast(points));
		}

		#endregion DrawPolygon


		#region FillRectangle


		/// <summary>
		/// Fills the interior of a rectangle with a System.Drawing.Brush.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="rect">
		/// System.Drawing.CF_Rectangle structure that represents the rectangle to fill.
		/// </param>
		public static void FillRectangle(this Graphics source, Brush brush, RectangleF rect) {
			source.FillRectangle(brush, Cast(rect));
		}

		/// <summary>
		/// Fills the interior of a rectangle with a System.Drawing.Brush.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the rectangle to fill.</param>
		/// <param name="width">The width of the rectangle to fill.</param>
		/// <param name="height">The height of the rectangle to fill.</param>
		public static void FillRectangle(this Graphics source, Brush brush, float x, float y, float width, float height) {
			source.FillRectangle(brush, (int)x, (int)y, (int)width, (int)height);
		}

		/// <summary>
		/// Fills the interiors of a series of rectangles with a System.Drawing.Brush.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="rects">Array of System.Drawing.CF.RectangleF structures that represents the rectangles to fill.</param>
		public static void FillRectangles(this Graphics source, Brush brush, RectangleF[] rects) {
			foreach (var rect in rects) {
				source.FillRectangle(brush, Cast(rect));
			}
		}

		/// <summary>
		/// Fills the interiors of a series of rectangles with a System.Drawing.Brush.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="rects">Array of System.Drawing.CF.Rectangle structures that represents the rectangles to fill.</param>
		public static void FillRectangles(this Graphics source, Brush brush, Rectangle[] rects) {
			foreach (var rect in rects) {
				source.FillRectangle(brush, rect);
			}
		}

		#endregion FillRectangle


		#region FillPolygon


		/// <summary>
		/// Fills the interior of a polygon defined by an array of points specified by PointF structures.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="points">
		/// Array of System.Drawing.Point structures that represent the vertices of the polygon to fill.
		/// </param>
		public static void FillPolygon(this Graphics source, Brush brush, PointF[] points) {
			source.FillPolygon(brush, Cast(points));
		}

		#endregion FillPolygon


		#region FillEllipse


		/// <summary>
		/// Fills the interior of an ellipse defined by a bounding rectangle specified by a Rectangle
		/// structure.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="rect">
		/// System.Drawing.Rectangle structure that represents the bounding rectangle that defines the ellipse.
		/// </param>
		public static void FillEllipse(this Graphics source, Brush brush, RectangleF rect) {
			source.FillEllipse(brush, Cast(rect));
		}
		/// <summary>
		/// Fills the interior of an ellipse defined by a bounding rectangle specified by coordinates and
		/// dimensions.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="brush">System.Drawing.Brush that determines the characteristics of the fill.</param>
		/// <param name="x">
		/// The x-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse.
		/// </param>
		/// <param name="width">The width of the bounding rectangle that defines the ellipse.</param>
		/// <param name="height">The height of the bounding rectangle that defines the ellipse.</param>
		public static void FillEllipse(this Graphics source, Brush brush, float x, float y, float width, float height) {
			source.FillEllipse(brush, (int)x, (int)y, (int)width, (int)height);
		}


		#endregion FillEllipse


		#region DrawString

		/// <summary>
		/// Draws the specified text string at the specified location with the specified System.Drawing.Brush
		/// and System.Drawing.Font objects using the formatting attributes of the System.Drawing.StringFormat.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">Point structure that specifies the upper-left corner of the drawn text.</param>
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, Point point) {
			source.DrawString(s, font, brush, point.X, point.Y);
		}

		/// <summary>
		/// Draws the specified text string on the DisplayControl at the specified location with the
		/// specified System.Drawing.Brush and System.Drawing.Font objects using the formatting attributes of
		/// the System.Drawing.StringFormat.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, PointF point) {
			source.DrawString(s, font, brush, point.X, point.Y);
		}

		/// <summary>
		/// Draws the specified text string at the specified location with the specified System.Drawing.Brush
		/// and System.Drawing.Font objects using the formatting attributes of the System.Drawing.StringFormat.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
		/// <param name="format">StringFormat that specifies the formatting attributes.</param>
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, PointF point, StringFormat format) {
			source.DrawString(s, font, brush, point.X, point.Y, format);
		}

		/// <summary>
		/// Draws the specified text string at the specified location with the specified System.Drawing.Brush
		/// and System.Drawing.Font objects using the formatting attributes of the System.Drawing.StringFormat.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
		/// <param name="format">StringFormat that specifies the formatting attributes.</param>
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, float x, float y, StringFormat format, StringTrimming trimming) {
			source.DrawString(s, font, brush, x, y, format);
		}

		/// <summary>
		/// Draws the specified text string at the specified location with the specified System.Drawing.Brush
		/// and System.Drawing.Font objects using the formatting attributes of the System.Drawing.StringFormat.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
		/// <param name="format">StringFormat that specifies the formatting attributes.</param>
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, PointF point, StringFormat format, StringTrimming trimming) {
			source.DrawString(s, font, brush, point.X, point.Y, format);
		}

		/// <summary>
		/// Specifies a brush and font with which to draw the given text onto the drawing surface at the
		/// specified point.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="s">String to draw.</param>
		/// <param name="font">Font that defines the text format of the string.</param>
		/// <param name="brush">
		/// Brush that determines the color and texture of the drawn text.
		/// </param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn text.</param>
		/// <param name="format">StringFormat that specifies the formatting attributes.</param>
		[Obsolete("Not Implemented")]
		public static void DrawString(this Graphics source, String s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format, StringTrimming trimming) {
			// The lines come from the measuring routine, but each one is drawn from RawText, with
			// rows spaced one font height apart from the rectangle's top.
			IList<TextSegment> lines;
			var free = MeasureString(source, s, font, new SizeF(layoutRectangle.Width, layoutRectangle.Height), format, trimming, out lines);

			var rowHeight = GetHeight(font, source);
			for (var i = 0; i < lines.Count; i++) {
				var line = lines[i];
				source.DrawString(line.RawText, font, brush, layoutRectangle.X, layoutRectangle.Y + i * rowHeight, format);
			}
		}

		#endregion DString


		#region DrawIcon



		/// <summary>
		/// Draws an System.Drawing.Icon32 represented by the specified System.Drawing.Icon32 at the specified
		/// coordinates.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="icon">System.Drawing.Icon32 to draw.</param>
		/// <param name="targetRect">Rectangle structure that specifies the location and size of the resulting image.</param>
		public static void DrawIcon(this Graphics source, Icon icon, Rectangle targetRect) {
			// The icon is converted to a temporary bitmap that is disposed right after drawing.
			// The whole bitmap is scaled into targetRect.
			using (var bitmap = Win32.CreateBitmap(icon)) {
				source.DrawImage(bitmap, targetRect, new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Draws the image represented by the specified System.Drawing.Icon32 without scaling the image.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="icon">System.Drawing.Icon32 to draw.</param>
		/// <param name="targetRect">Rectangle structure that specifies the upper-left corner of the drawn image.</param>
		public static void DrawIconUnstretched(this Graphics source, Icon icon, Rectangle targetRect) {
			// The bitmap is drawn at its own size from the rectangle's top-left corner. The
			// rectangle's size is ignored.
			using (var bitmap = Win32.CreateBitmap(icon)) {
				source.DrawImage(bitmap, targetRect.X, targetRect.Y);
			}
		}

		#endregion DrawIcon


		#region DrawImage


		/// <summary>
		/// Draws the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="point">PointF structure that specifies the upper-left corner of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, PointF point) {
			source.DrawImage(image, (int)point.X, (int)point.Y);
		}

		/// <summary>
		/// Draws the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, float x, float y) {
			source.DrawImage(image, (int)x, (int)y);
		}

		/// <summary>
		/// Draws the specified System.Drawing.Image at the specified location and with the specified size.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, RectangleF rect) {
			// The whole image is used as the source, so it is stretched into the truncated
			// destination rectangle.
			source.DrawImage(image, Cast(rect), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified system.Drawing.Image.Image at the specified location and with the specified
		/// shape and size.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="width">The width of the drawn image.</param>
		/// <param name="height">The height of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, float x, float y, float width, float height) {
			source.DrawImage(image, new Rectangle((int)x, (int)y, (int)width, (int)height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified images at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="point">Point structure that specifies the upper-left corner of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, Point point) {
			source.DrawImage(image, point.X, point.Y);
		}

		/// <summary>
		/// Draws the specified System.Drawing.Image at the specified location and with the specified size.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, Rectangle rect) {
			source.DrawImage(image, rect, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified image at the specified location and with the specified shape and size.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="width">The width of the drawn image.</param>
		/// <param name="height">The height of the drawn image.</param>
		public static void DrawImage(this Graphics source, Image image, int x, int y, int width, int height) {
			source.DrawImage(image, new Rectangle(x, y, width, height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified images without scaling and clips anything beyond the size of the System.Drawing.Image.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="point">
		/// System.Drawing.Point structure that specifies the upper-left corner of the drawn image.
		/// </param>
		public static void DrawImageUnscaled(this Graphics source, Image image, Point point) {
			source.DrawImage(image, point.X, point.Y);
		}

		/// <summary>
		/// Draws the specified image without scaling and clips anything beyond the size of the
		/// System.Drawing.Image.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		public static void DrawImageUnscaled(this Graphics source, Image image, int x, int y) {
			source.DrawImage(image, x, y);
		}

		/// <summary>
		/// Draws the specified Image without scaling and clips anything beyond the size of the
		/// System.Drawing.Image.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the drawn image.</param>
		public static void DrawImageUnscaled(this Graphics source, Image image, Rectangle rect) {
			// The smaller of the image size and the rectangle size is used for both source and
			// destination. The result is a 1:1 copy with no scaling, cut to whichever is smaller.
			var srcRect = new Rectangle(0, 0, Math.Min(image.Width, rect.Width), Math.Min(image.Height, rect.Height));
			rect = new Rectangle(rect.X, rect.Y, srcRect.Width, srcRect.Height);

			source.DrawImage(image, rect, srcRect, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified image without scaling and clips anything beyond the size of the
		/// System.Drawing.Image.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="width">The width of the drawn image.</param>
		/// <param name="height">The height of the drawn image.</param>
		public static void DrawImageUnscaled(this Graphics source, Image image, int x, int y, int width, int height) {
			// Same 1:1 rule: a 100x50 image into a 60x80 area copies the top-left 60x50 pixels
			// unscaled.
			var srcRect = new Rectangle(0, 0, Math.Min(image.Width, width), Math.Min(image.Height, height));
			var destRect = new Rectangle(x, y, srcRect.Width, srcRect.Height);

			source.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the specified image without scaling, clips anything beyond the size of the
		/// imageand clips anything outside the specified rectangle.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="rect">Rectangle structure that specifies the location and size of the drawn image.</param>
		public static void DrawImageUnscaledAndClipped(this Graphics source, Image image, Rectangle rect) {
			var srcRect = new Rectangle(0, 0, Math.Min(image.Width, rect.Width), Math.Min(image.Height, rect.Height));
			rect = new Rectangle(rect.X, rect.Y, srcRect.Width, srcRect.Height);

			source.DrawImage(image, rect, srcRect, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of System.Drawing.PointF structures that determine the destination of the drawn image.
		/// </param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, PointF[] destPoints) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of System.Drawing.Point structures that determine the destination of the drawn image.
		/// </param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, Point[] destPoints) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit) {
			// The destination takes the source rectangle's size, so the selected portion is drawn
			// unscaled at (x, y).
			source.DrawImage(image, new Rectangle((int)x, (int)y, (int)srcRect.Width, (int)srcRect.Height), Cast(srcRect), srcUnit);
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, float x, float y, RectangleF srcRect, GraphicsUnitCF srcUnit) {
			// The GraphicsUnitCF overloads cast the value numerically to GraphicsUnit and forward
			// to the matching overload.
			DrawImage(source, image, x, y, srcRect, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit) {
			source.DrawImage(image, new Rectangle(x, y, srcRect.Width, srcRect.Height), srcRect, srcUnit);
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="x">The x-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="y">The y-coordinate of the upper-left corner of the drawn image.</param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, int x, int y, Rectangle srcRect, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, x, y, srcRect, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.CF_Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit) {
			source.DrawImage(image, Cast(destRect), Cast(srcRect), srcUnit);
		}

		/// <summary>
		/// Draws the specified portion of the specified image at the specified location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.CF_Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, destRect, srcRect, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that specifies the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, destPoints, srcRect, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttr"></param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.CF_Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttr"></param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnitCF srcUnit, ImageAttributes imageAttr) {
			DrawImage(source, image, destPoints, srcRect, (GraphicsUnit)srcUnit, imageAttr);
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, destPoints, srcRect, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttr"></param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttr) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// There is no special meaning.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destPoints">
		/// Array of three System.Drawing.PointF structures that determine the destination of this particular portion of the image.
		/// </param>
		/// <param name="srcRect">
		/// System.Drawing.Rectangle structure that represents the portion of the the image to draw.
		/// </param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttr"></param>
		[Obsolete("Not Implemented")]
		public static void DrawImage(this Graphics source, Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnitCF srcUnit, ImageAttributes imageAttr) {
			DrawImage(source, image, destPoints, srcRect, (GraphicsUnit)srcUnit, imageAttr);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit) {
			source.DrawImage(image, destRect, new Rectangle((int)srcX, (int)srcY, (int)srcWidth, (int)srcHeight), srcUnit);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, destRect, srcX, srcY, srcWidth, srcHeight, (GraphicsUnit)srcUnit);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.CF_Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttrs"></param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs) {
			source.DrawImage(image, destRect, (int)srcX, (int)srcY, (int)srcWidth, (int)srcHeight, srcUnit, imageAttrs);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.CF_Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		/// <param name="imageAttrs"></param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnitCF srcUnit, ImageAttributes imageAttrs) {
			DrawImage(source, image, destRect, srcX, srcY, srcWidth, srcHeight, (GraphicsUnit)srcUnit, imageAttrs);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit) {
			source.DrawImage(image, destRect, new Rectangle(srcX, srcY, srcWidth, srcHeight), srcUnit);
		}

		/// <summary>
		/// Draws a portion of an image at a specific location.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="image">Image to draw.</param>
		/// <param name="destRect">
		/// System.Drawing.Rectangle structure that specifies the location and size of the portion of the image being drawn.
		/// </param>
		/// <param name="srcX">The X coordinate of the source rectangle.</param>
		/// <param name="srcY">The Y coordinate of the source rectangle.</param>
		/// <param name="srcWidth">The width of the source rectangle.</param>
		/// <param name="srcHeight">The height of the source rectangle.</param>
		/// <param name="srcUnit">Member of the System.Drawing.GraphicsUnit enumeration that specifies the units of measure used by srcRect.</param>
		public static void DrawImage(this Graphics source, Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnitCF srcUnit) {
			DrawImage(source, image, destRect, srcX, srcY, srcWidth, srcHeight, (GraphicsUnit)srcUnit);
		}

		#endregion DrawImage


		#region IPL extension to Font



		public static FontFamilyCF GetFontFamily(this Font source) {
			// A new FontFamilyCF is built from the font name on every call.
			return new FontFamilyCF(source.Name);
		}

		public static void ToLogFont(this Font source, object logFont) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			if (logFont == null) {
				throw new ArgumentNullException("logFont");
			}

			var logFontOriginal = Win32.GetLogFont(source);
			// logFont must be a LOGFONT, otherwise the cast throws InvalidCastException. The
			// logical font for the source is then copied into it with MarshalSafe.Copy.
			var logFontCopyTo = (LOGFONT)logFont;
			MarshalSafe.Copy(ref logFontOriginal, ref logFontCopyTo);
		}

		public static void ToLogFont(this Font source, object logFont, Graphics graphics) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			if (logFont == null) {
				throw new ArgumentNullException("logFont");
			}
			if (graphics == null) {
				throw new ArgumentNullException("graphics");
			}

			// This overload takes the logical font in the context of the given Graphics rather
			// than the default one.
			var logFontOriginal = Win32.GetLogFont(source, graphics);
			var logFontCopyTo = (LOGFONT)logFont;
			MarshalSafe.Copy(ref logFontOriginal, ref logFontCopyTo);
		}

		internal static void ToLogFont(this Font source, object logFont, SafeHandle hDc) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			if (logFont == null) {
				throw new ArgumentNullException("logFont");
			}
			if (hDc == null) {
				throw new ArgumentNullException("hDc");
			}

			var logFontOriginal = Win32.GetLogFont(source, hDc);
			var logFontCopyTo = (LOGFONT)logFont;
			MarshalSafe.Copy(ref logFontOriginal, ref logFontCopyTo);
		}

		/// <summary>
		/// Gets the height of the font. This height can vary when moving a Font between different Graphics.
		/// </summary>
		/// <param name="source">Font to use.</param>
		/// <returns>
		/// Height of the font.
		/// </returns>
		public static float GetHeight(this Font source) {
			// Uses the DPI cached at type initialization, so the height can differ from what a
			// specific Graphics would report.
			return GetHeight(source, (float)_DpiY);
		}

		/// <summary>
		/// Gets the height of the font.
		/// </summary>
		/// <param name="source">Font to use.</param>
		/// <param name="graphics">Graphics to use.</param>
		/// <returns>
		/// Height of the font.
		/// </returns>
		public static float GetHeight(this Font source, Graphics graphics) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			if (graphics == null) {
				throw new ArgumentNullException("graphics");
			}
			// The height is taken from the given Graphics, which is why the same font can measure
			// differently on different surfaces.
			return Win32.GetFontHeight(source, graphics);
		}

		public static float GetHeight(this Font source, float dpi) {
			return Win32.GetFontHeight(source, dpi);
		}


		#endregion


		#region IPL extension to Image



		public static void RotateFlip(this Image source, RotateFlipType rotateFlipType) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}
			// Only Bitmap instances can be rotated or flipped. Any other Image type throws
			// NotSupportedException.
			var bitmap = source as Bitmap;
			if (bitmap == null) {
				throw new NotSupportedException();
			}

			// The bitmap passed in is the one that gets rotated or flipped, and no new image is
			// returned.
			Win32.RotateFlipBitmap(bitmap, rotateFlipType);
		}


		#endregion
	}
}
