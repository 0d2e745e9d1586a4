/*
 * Interprets short text expressions and applies them to theme values: colors, border colors,
 * fonts, paddings and sizes, or mixes of two colors or two border-color sets. TryGetValue switches
 * on the runtime type of the boxed value and forwards to the matching typed TryGetItem overload.
 * That overload parses the string into a private adjustment object and, only if parsing succeeds,
 * applies it to the value. Each nested adjustment class has a static TryParse that fills its
 * fields through a private constructor, and a TryAdjust or Apply that computes a new value.
 * Border-color adjustments and mixes reuse the color adjustment and the color mixer for each side,
 * and padding and size adjustments reuse one numeric adjustment for each component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Utilities.Helpers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
	/// <summary>
	/// Adjustment strings are parsed anew on every call and nothing is cached between calls.
	/// </summary>
	internal class MetroAdjustedValueProvider : AssociatedItemProviderBase<object, string, object>
	{
		/// <summary>
		/// Shared instance exposed through Default; this class declares no instance fields of its
		/// own, so one instance can serve every caller.
		/// </summary>
		private static IAssociatedItemProvider<object, string, object> _Default = new MetroAdjustedValueProvider();

		public static IAssociatedItemProvider<object, string, object> Default
		{
			get { return _Default; }
		}

		/// <summary>
		/// Adjusts each side of a border-color set with one channel expression such as "rgb:+20",
		/// which uses the same syntax as the Color overload; result stays BorderColors.Empty when
		/// parsing or adjusting fails.
		/// </summary>
		public bool TryGetItem(BorderColors value, string adjustment, out BorderColors result)
		{
			result = BorderColors.Empty;
			BorderColorsAdjustment combination;

			return BorderColorsAdjustment.TryParse(adjustment, out combination) && combination.TryAdjust(value, out result);
		}

		/// <summary>
		/// Mixes the first two border-color sets of the array with a mixer expression such as
		/// "o:0.25"; fewer than two sets leave result as BorderColors.Empty.
		/// </summary>
		public bool TryGetItem(BorderColors[] borderColors, string adjustment, out BorderColors result)
		{
			result = BorderColors.Empty;
			BorderColorsMixerAdjustment mixer;

			return BorderColorsMixerAdjustment.TryParse(adjustment, out mixer) && mixer.TryAdjust(borderColors, out result);
		}

		/// <summary>
		/// Parses "&lt;channels&gt;:&lt;operation&gt;&lt;number&gt;", for example "a:*0.5" to halve
		/// alpha, and applies it to the listed channels only; a string naming no channel, such as
		/// ":+10", parses but then fails in TryAdjust.
		/// </summary>
		public bool TryGetItem(Color value, string adjustment, out Color result)
		{
			result = Color.Empty;
			ColorAdjustment combination;

			return ColorAdjustment.TryParse(adjustment, out combination) && combination.TryAdjust(value, out result);
		}

		/// <summary>
		/// The opacity mix accepts exactly two colors, so any other array length fails and leaves
		/// Color.Empty.
		/// </summary>
		public bool TryGetItem(Color[] colors, string adjustment, out Color result)
		{
			result = Color.Empty;
			ColorMixerAdjustment mixer;

			return ColorMixerAdjustment.TryParse(adjustment, out mixer) && mixer.TryAdjust(colors, out result);
		}

		/// <summary>
		/// Expects keyed parts such as "Family: &lt;name&gt;, Size: +2 &lt;unit&gt;, Style:
		/// -Italic"; a key missing from the string leaves that property of the font unchanged, and
		/// the result can be the very same Font instance as value.
		/// </summary>
		public bool TryGetItem(Font value, string adjustment, out Font result)
		{
			result = null;
			FontAdjustment fontAdjustment;

			return FontAdjustment.TryParse(adjustment, out fontAdjustment) && fontAdjustment.TryAdjust(value, out result);
		}

		/// <summary>
		/// Returns false for a null value, an empty string or any type not listed below, with
		/// result null in those cases. For a supported type, a failed parse still leaves the boxed
		/// empty or default value (null for Font) in result, so callers must go by the return
		/// value.
		/// </summary>
		protected override bool TryGetValue(object value, string adjustment, out object result)
		{
			bool success = false;
			result = null;

			if (value != null && !string.IsNullOrEmpty(adjustment))
			{
				switch (value)
				{
					case Color colorValue:
						success = TryGetItem(colorValue, adjustment, out var color);
						result = color;
						break;

					// A Color[] is a value-type array and never matches the object[] patterns
					// below, so it needs its own case.
					case Color[] colorValues:
						success = TryGetItem(colorValues, adjustment, out var colors);
						result = colors;
						break;
					// An untyped array is converted when its first element is a Color; if this
					// guard fails the switch goes on to the later cases, so an object[] of border
					// colors still reaches the BorderColors mixer.
					case object[] objectValues when TryCast(objectValues, out Color[] castedColorValues):
						success = TryGetItem(castedColorValues, adjustment, out var castedColors);
						result = castedColors;
						break;

					case BorderColors borderColorsValue:
						success = TryGetItem(borderColorsValue, adjustment, out var borderColors);
						result = borderColors;
						break;

					case BorderColors[] borderColorsValues:
						success = TryGetItem(borderColorsValues, adjustment, out var mixedBorderColors);
						result = mixedBorderColors;
						break;
					case object[] objectValues when TryCast(objectValues, out BorderColors[] castedBorderColorsValues):
						success = TryGetItem(castedBorderColorsValues, adjustment, out var castedBorderColors);
						result = castedBorderColors;
						break;

					case Font fontValue:
						success = TryGetItem(fontValue, adjustment, out var font);
						result = font;
						break;

					// Padding and Size dispatch to typed overloads declared after this method.
					case Padding paddingValue:
						success = TryGetItem(paddingValue, adjustment, out var padding);
						result = padding;
						break;

					case Size sizeValue:
						success = TryGetItem(sizeValue, adjustment, out var size);
						result = size;
						break;
				}
			}

			return success;
		}

		public bool TryGetItem(Padding value, string adjustment, out Padding result)
		{
			result = default(Padding);
			PaddingAdjustment fontAdjustment;

			return PaddingAdjustment.TryParse(adjustment, out fontAdjustment) && fontAdjustment.TryAdjust(value, out result);
		}

		public bool TryGetItem(Size value, string adjustment, out Size result)
		{
			result = default(Size);
			SizeAdjustment fontAdjustment;

			return SizeAdjustment.TryParse(adjustment, out fontAdjustment) && fontAdjustment.TryAdjust(value, out result);
		}

		/// <summary>
		/// Decides the element type from value[0] alone and then casts every element to T; a null
		/// or empty array returns false. For example, an object[] holding two boxed Colors yields a
		/// Color[] of length 2.
		/// </summary>
		private static bool TryCast<T>(object[] value, out T[] result)
		{
			result = null;

			if (value != null &&
				value.Length > 0)
			{
				if (value[0] is T)
				{
					result = new T[value.Length];

					for (int i = 0; i < value.Length; i++)
					{
						result[i] = (T)value[i];
					}
				}
			}

			return result != null;
		}

		/// <summary>
		/// TryAdjust returns false, with an empty or default result, when the adjustment cannot be
		/// applied to the given value.
		/// </summary>
		private abstract class AdjustmentBase<TIn, TOut>
		{
			public abstract bool TryAdjust(TIn value, out TOut result);
		}

		private class BorderColorsAdjustment : AdjustmentBase<BorderColors, BorderColors>
		{
			/// <summary>
			/// Set once by TryParse; the same channel expression is applied to every distinct side
			/// color.
			/// </summary>
			private ColorAdjustment _ColorAdjustment;

			/// <summary>
			/// A set whose sides are all equal is adjusted once and rebuilt as a uniform set.
			/// Otherwise the sides are handled in the order left, top, right, bottom, and a side
			/// whose source color equals an earlier side reuses that side's adjusted color instead
			/// of being adjusted again. An empty input returns false.
			/// </summary>
			public override bool TryAdjust(BorderColors value, out BorderColors result)
			{
				result = BorderColors.Empty;

				if (!value.IsEmpty)
				{
					if (value.IsAllEqual)
					{
						if (_ColorAdjustment.TryAdjust(value.Left, out var newColor))
						{
							result = new BorderColors(newColor);
						}
					}
					else
					{
						Color sourceLeft = value.Left;

						if (_ColorAdjustment.TryAdjust(sourceLeft, out var adjustedLeft))
						{
							// Here success is set true when a side fails to adjust, and from then
							// on it skips the remaining sides, leaving result empty.
							bool success = false;
							Color sourceTop = value.Top;
							Color adjustedTop;

							// Equal sources give equal results, so top copies the left result;
							// with left and top both red and "r:-50", the red is adjusted only
							// once.
							if (MetroComparerProvider<Color>.Default.Equals(sourceTop, sourceLeft))
							{
								adjustedTop = adjustedLeft;
							}
							else if (!_ColorAdjustment.TryAdjust(sourceTop, out adjustedTop))
							{
								success = true;
							}

							if (!success)
							{
								Color sourceRight = value.Right;
								Color adjustedRight;

								if (MetroComparerProvider<Color>.Default.Equals(sourceRight, sourceLeft))
								{
									adjustedRight = adjustedLeft;
								}
								else if (MetroComparerProvider<Color>.Default.Equals(sourceRight, sourceTop))
								{
									adjustedRight = adjustedTop;
								}
								else if (!_ColorAdjustment.TryAdjust(sourceRight, out adjustedRight))
								{
									success = true;
								}

								if (!success)
								{
									Color sourceBottom = value.Bottom;
									Color adjustedBottom;

									if (MetroComparerProvider<Color>.Default.Equals(sourceBottom, sourceLeft))
									{
										adjustedBottom = adjustedLeft;
									}
									else if (MetroComparerProvider<Color>.Default.Equals(sourceBottom, sourceTop))
									{
										adjustedBottom = adjustedTop;
									}
									else if (MetroComparerProvider<Color>.Default.Equals(sourceBottom, sourceRight))
									{
										adjustedBottom = adjustedRight;
									}
									else if (!_ColorAdjustment.TryAdjust(sourceBottom, out adjustedBottom))
									{
										success = true;
									}

									if (!success)
									{
										// Reached only when all four sides adjusted; any failure
										// above leaves result as BorderColors.Empty.
										result = new BorderColors(adjustedLeft, adjustedTop, adjustedRight, adjustedBottom);
									}
								}
							}
						}
					}
				}

				// Success is reported through the emptiness of result rather than through the flag
				// above.
				return !result.IsEmpty;
			}

			/// <summary>
			/// Border colors take exactly the ColorAdjustment syntax; there is no border-specific
			/// syntax.
			/// </summary>
			public static bool TryParse(string value, out BorderColorsAdjustment result)
			{
				result = null;

				if (ColorAdjustment.TryParse(value, out var colorAdjustment))
				{
					result = new BorderColorsAdjustment {_ColorAdjustment = colorAdjustment};
				}

				return result != null;
			}

			private BorderColorsAdjustment()
			{ }
		}

		/// <summary>
		/// Mixers take an array of inputs of one type and produce a single output of that type.
		/// </summary>
		private abstract class MixerAdjustmentBase<T> : AdjustmentBase<T[], T>
		{ }

		private class BorderColorsMixerAdjustment : MixerAdjustmentBase<BorderColors>
		{
			private ColorMixerAdjustment _ColorMixerAdjustment;

			/// <summary>
			/// Only value[0] and value[1] are used; extra elements are ignored and fewer than two
			/// fail. Two uniform sets mix into a uniform set with a single mixer call; otherwise
			/// each uniform set is expanded to four equal sides through All and every side is mixed
			/// with its counterpart.
			/// </summary>
			public override bool TryAdjust(BorderColors[] value, out BorderColors result)
			{
				result = BorderColors.Empty;

				if (value != null &&
					value.Length > 1)
				{
					BorderColors left = value[0];
					BorderColors right = value[1];

					if (left.IsAllEqual && right.IsAllEqual)
					{
						if (_ColorMixerAdjustment.TryAdjust(new[] {left.Left, right.Left}, out var mixedColor))
						{
							result = new BorderColors(mixedColor);
						}
					}
					else
					{
						Color leftLeft, leftTop, leftRight, leftBottom, rightLeft, rightTop, rightRight, rightBottom;

						if (left.IsAllEqual)
						{
							leftLeft = leftTop = leftRight = leftBottom = left.All;
						}
						else
						{
							leftLeft = left.Left;
							leftTop = left.Top;
							leftRight = left.Right;
							leftBottom = left.Bottom;
						}

						if (right.IsAllEqual)
						{
							rightLeft = rightTop = rightRight = rightBottom = right.All;
						}
						else
						{
							rightLeft = right.Left;
							rightTop = right.Top;
							rightRight = right.Right;
							rightBottom = right.Bottom;
						}

						// The && chain stops at the first side that fails, so a partial mix never
						// reaches result.
						if (_ColorMixerAdjustment.TryAdjust(new[] {leftLeft, rightLeft}, out var mixedLeft) &&
							_ColorMixerAdjustment.TryAdjust(new[] {leftTop, rightTop}, out var mixedTop) &&
							_ColorMixerAdjustment.TryAdjust(new[] {leftRight, rightRight}, out var mixedRight) &&
							_ColorMixerAdjustment.TryAdjust(new[] {leftBottom, rightBottom}, out var mixedBottom))
						{
							result = new BorderColors(mixedLeft, mixedTop, mixedRight, mixedBottom);
						}
					}
				}

				// Success is judged by comparing result against BorderColors.Empty.
				return result != BorderColors.Empty;
			}

			public static bool TryParse(string value, out BorderColorsMixerAdjustment result)
			{
				result = ColorMixerAdjustment.TryParse(value, out var colorMixer)
							 ? new BorderColorsMixerAdjustment { _ColorMixerAdjustment = colorMixer }
							 : null;

				return result != null;
			}

			private BorderColorsMixerAdjustment()
			{ }
		}

		private class ColorAdjustment
		{
			/// <summary>
			/// Operation applied to each selected channel.
			/// </summary>
			private ColorChannelAdjustment _ColorChannelAdjustment;
			/// <summary>
			/// Bit set of channels chosen by the letters before ':'; None makes TryAdjust report
			/// failure.
			/// </summary>
			private ColorChannels _ColorChannels;

			private ColorAdjustment()
			{ }

			/// <summary>
			/// Each flagged channel goes through the same channel operation and the others keep
			/// their value; "rg:+10" on ARGB (255, 100, 200, 50) gives (255, 110, 210, 50). The
			/// color is built even when no channel is selected, but then the method returns false.
			/// </summary>
			public bool TryAdjust(Color value, out Color result)
			{
				var newAlpha = (_ColorChannels & ColorChannels.Alpha) == ColorChannels.Alpha ? _ColorChannelAdjustment.Apply(value.A) : value.A;
				var newRed = (_ColorChannels & ColorChannels.Red) == ColorChannels.Red ? _ColorChannelAdjustment.Apply(value.R) : value.R;
				var newGreen = (_ColorChannels & ColorChannels.Green) == ColorChannels.Green ? _ColorChannelAdjustment.Apply(value.G) : value.G;
				var newBlue = (_ColorChannels & ColorChannels.Blue) == ColorChannels.Blue ? _ColorChannelAdjustment.Apply(value.B) : value.B;

				result = Color.FromArgb(newAlpha, newRed, newGreen, newBlue);

				return _ColorChannels != ColorChannels.None;
			}

			/// <summary>
			/// Reads the letters a, r, g and b in any case and order up to ':' and parses
			/// everything after it as one ColorChannelAdjustment. Any other character before ':'
			/// ends the scan without a result, so "rgb +10" fails. A repeated letter sets the same
			/// flag again to no further effect.
			/// </summary>
			public static bool TryParse(string value, out ColorAdjustment result)
			{
				result = null;
				ColorChannels channels = ColorChannels.None;

				for (int i = 0; i < value.Length; i++)
				{
					switch (char.ToLowerInvariant(value[i]))
					{
						case 'a':
							channels |= ColorChannels.Alpha;
							break;
						case 'r':
							channels |= ColorChannels.Red;
							break;
						case 'g':
							channels |= ColorChannels.Green;
							break;
						case 'b':
							channels |= ColorChannels.Blue;
							break;
						case ':':
							// If the text after ':' does not parse, the scan simply continues with
							// the next character.
							if (ColorChannelAdjustment.TryParse(value.Substring(i + 1), out var colorChannelAdjustment))
							{
								result = new ColorAdjustment { _ColorChannels = channels, _ColorChannelAdjustment = colorChannelAdjustment };
								// Setting i to the length ends the loop once a result exists.
								i = value.Length;
							}
							break;
						default:
							i = value.Length;
							break;
					}
				}

				return result != null;
			}

			/// <summary>
			/// None only marks an unrecognized operator while parsing and is never stored.
			/// </summary>
			private enum ColorAdjustmentType
			{
				None,
				Equal,
				Add,
				Subtract,
				Multiply,
				Divide,
				Inverse,
				Lighten,
				Darken
			}

			[Flags]
			private enum ColorChannels
			{
				None = 0,
				Alpha = 1,
				Red = 2,
				Green = 4,
				Blue = 8
			}

			/// <summary>
			/// One operator and operand applied to a single byte channel.
			/// </summary>
			private class ColorChannelAdjustment
			{
				private ColorAdjustmentType _Type;
				private float _Value;

				private ColorChannelAdjustment()
				{ }

				/// <summary>
				/// Equal, Add, Subtract, Multiply and Divide clamp through ToByte, so 200 with
				/// "+100" gives 255 and 50 with "-80" gives 0. Inverse mirrors the channel, 40
				/// becoming 215. Lighten moves toward 255 and Darken toward 0 by the fraction in
				/// _Value: 100 lightened by 0.5 is 100 + 155 × 0.5 = 177.5, truncated to 177, and
				/// 200 darkened by 0.25 is 150. Lighten and Darken skip ToByte and stay within
				/// 0–255 for fractions between 0 and 1.
				/// </summary>
				public byte Apply(byte value)
				{
					byte result;

					switch (_Type)
					{
						case ColorAdjustmentType.Equal:
							result = ToByte(_Value);
							break;
						case ColorAdjustmentType.Add:
							result = ToByte(value + _Value);
							break;
						case ColorAdjustmentType.Subtract:
							result = ToByte(value - _Value);
							break;
						case ColorAdjustmentType.Multiply:
							result = ToByte(value * _Value);
							break;
						case ColorAdjustmentType.Divide:
							result = ToByte(value / _Value);
							break;
						case ColorAdjustmentType.Inverse:
							result = (byte)(255 - value);
							break;
						case ColorAdjustmentType.Lighten:
							result = (byte)(value + ((255 - value) * _Value));
							break;
						case ColorAdjustmentType.Darken:
							result = (byte)(value - (value * _Value));
							break;
						default:
							// TryParse never stores None, so parsed instances do not reach this
							// branch.
							throw new InvalidOperationException();
					}

					return result;
				}

				/// <summary>
				/// Clamps to 0–255 before the cast, and the cast truncates, so 12.9 becomes 12.
				/// </summary>
				private static byte ToByte(float value)
				{
					return (byte)Math.Max(0f, Math.Min(255f, value));
				}

				/// <summary>
				/// The first character picks the operation, letters case-insensitively, and the
				/// rest is an optional number in invariant culture. A lone operator stores 0, which
				/// suits "i" but makes a bare "l" or "+" change nothing. For example "*1.5"
				/// multiplies by 1.5 and "d0.2" darkens by a fifth.
				/// </summary>
				public static bool TryParse(string value, out ColorChannelAdjustment result)
				{
					result = null;

					if (!string.IsNullOrEmpty(value))
					{
						ColorAdjustmentType type = ColorAdjustmentType.None;

						switch (char.ToLowerInvariant(value[0]))
						{
							case '=':
								type = ColorAdjustmentType.Equal;
								break;
							case '+':
								type = ColorAdjustmentType.Add;
								break;
							case '-':
								type = ColorAdjustmentType.Subtract;
								break;
							case '*':
								type = ColorAdjustmentType.Multiply;
								break;
							case '/':
								type = ColorAdjustmentType.Divide;
								break;
							case 'i':
								type = ColorAdjustmentType.Inverse;
								break;
							case 'l':
								type = ColorAdjustmentType.Lighten;
								break;
							case 'd':
								type = ColorAdjustmentType.Darken;
								break;
						}

						float number = 0f;

						if (type != ColorAdjustmentType.None &&
							(value.Length == 1 ||
							 float.TryParse(value.Substring(1), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number)))
						{
							result = new ColorChannelAdjustment { _Type = type, _Value = number };
						}
					}

					return result != null;
				}
			}
		}

		private class ColorMixerAdjustment : MixerAdjustmentBase<Color>
		{
			/// <summary>
			/// Mix kind; only Opacity is ever parsed.
			/// </summary>
			private ColorMixType _Type;
			/// <summary>
			/// Weight of the first color in the mix.
			/// </summary>
			private float _Value;

			private ColorMixerAdjustment()
			{ }

			/// <summary>
			/// For Opacity each channel is a weighted average, _Value for value[0] and 1 − _Value
			/// for value[1], truncated to int. With weight 0.25, red channels 255 and 0 give 63.75,
			/// truncated to 63. A weight outside 0–1 or an array not of length two leaves result as
			/// Color.Empty.
			/// </summary>
			public override bool TryAdjust(Color[] value, out Color result)
			{
				result = Color.Empty;

				if (value != null &&
					value.Length > 0)
				{
					switch (_Type)
					{
						case ColorMixType.Opacity:
							if (value.Length == 2 &&
								_Value >= 0 && _Value <= 1)
							{
								Color a = value[0];
								Color b = value[1];

								result = Color.FromArgb((int)((_Value * a.A) + ((1 - _Value) * b.A)),
														(int)((_Value * a.R) + ((1 - _Value) * b.R)),
														(int)((_Value * a.G) + ((1 - _Value) * b.G)),
														(int)((_Value * a.B) + ((1 - _Value) * b.B)));
							}
							break;
						default:
							// TryParse only creates Opacity mixers, so parsed instances do not
							// reach this branch.
							throw new InvalidOperationException();
					}
				}

				return result != Color.Empty;
			}

			/// <summary>
			/// Spaces are removed first, so "o : 0.5" reads as "o:0.5". A bare "o" creates a mixer
			/// with weight 0, which returns the second color unchanged. Any other first letter, or
			/// a second character other than ':', fails.
			/// </summary>
			public static bool TryParse(string value, out ColorMixerAdjustment result)
			{
				result = null;

				if (value != null &&
					!string.IsNullOrEmpty(value = value.Replace(" ", string.Empty)))
				{
					ColorMixType type = ColorMixType.None;

					switch (char.ToLowerInvariant(value[0]))
					{
						case 'o':
							type = ColorMixType.Opacity;
							break;
					}

					if (type != ColorMixType.None)
					{
						float number;

						if (value.Length > 1)
						{
							if (value[1] == ':' &&
								float.TryParse(value.Substring(2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
							{
								result = new ColorMixerAdjustment { _Type = type, _Value = number };
							}
						}
						else
						{
							result = new ColorMixerAdjustment { _Type = type };
						}
					}
				}

				return result != null;
			}

			private enum ColorMixType
			{
				None,
				Opacity
			}
		}

		private class FontAdjustment : AdjustmentBase<Font, Font>
		{
			/// <summary>
			/// Target family name; empty keeps the font's own family.
			/// </summary>
			private string _FamilyName;
			/// <summary>
			/// Size operand, expressed in _Units.
			/// </summary>
			private float _Size;
			private FontAdjustmentType _SizeAdjustmentType;
			private FontStyle _Style;
			private FontAdjustmentType _StyleAdjustmentType;
			/// <summary>
			/// Unit of the size operand and of the new font whenever a size part is given.
			/// </summary>
			private GraphicsUnit _Units;

			private FontAdjustment()
			{ }

			/// <summary>
			/// Without a size part the font's size and unit are kept; otherwise the current size is
			/// first converted into _Units so Add and Remove combine like units, then replaced,
			/// increased or decreased. For style, Set replaces, Add ORs flags in and Remove masks
			/// them out, so Bold|Italic with "-Italic" becomes Bold.
			/// </summary>
			public override bool TryAdjust(Font value, out Font result)
			{
				result = null;

				if (value != null)
				{
					string currentName = value.FontFamily.Name;
					string name = !string.IsNullOrEmpty(_FamilyName) ? _FamilyName : currentName;
					GraphicsUnit currentUnits = value.Unit;
					GraphicsUnit units;
					float currentSize, size;

					switch (_SizeAdjustmentType)
					{
						case FontAdjustmentType.None:
							units = currentUnits;
							currentSize = size = value.Size;
							break;
						case FontAdjustmentType.Set:
							units = _Units;
							currentSize = currentUnits != _Units ? GraphicsUnitConverter.Convert(value.Size, value.Unit, _Units) : value.Size;
							size = _Size;
							break;
						case FontAdjustmentType.Add:
							units = _Units;
							currentSize = currentUnits != _Units ? GraphicsUnitConverter.Convert(value.Size, value.Unit, _Units) : value.Size;
							size = currentSize + _Size;
							break;
						case FontAdjustmentType.Remove:
							units = _Units;
							currentSize = currentUnits != _Units ? GraphicsUnitConverter.Convert(value.Size, value.Unit, _Units) : value.Size;
							size = currentSize - _Size;
							break;
						default:
							throw new InvalidOperationException();
					}

					FontStyle currentStyle = value.Style;
					FontStyle style;

					switch (_StyleAdjustmentType)
					{
						case FontAdjustmentType.None:
							style = currentStyle;
							break;
						case FontAdjustmentType.Set:
							style = _Style;
							break;
						case FontAdjustmentType.Add:
							style = currentStyle | _Style;
							break;
						case FontAdjustmentType.Remove:
							style = currentStyle & ~_Style;
							break;
						default:
							throw new InvalidOperationException();
					}

					// A new Font is built only for what changed: a new family goes by name, a size
					// or unit change reuses the FontFamily, and a style change alone copies value
					// with the new style. If nothing changed, value itself is returned, so the
					// caller cannot treat result as a separate Font it owns and may dispose.
					if (currentName != name)
					{
						result = new Font(name, size, style, units);
					}
					else if (currentSize != size || currentUnits != units)
					{
						result = new Font(value.FontFamily, size, style, units);
					}
					else if (currentStyle != style)
					{
						result = new Font(value, style);
					}
					else
					{
						result = value;
					}
				}

				return result != null;
			}

			/// <summary>
			/// result is created up front and filled in as parts are read, so after a failure it
			/// may be partly set; only the return value counts. The string is split at each ':'
			/// whose preceding letters spell Family, Size or Style, case-insensitively and with no
			/// space before the colon. A part runs from after its colon, skipping leading white
			/// space, to just before the next key, dropping trailing white space and commas. Text
			/// before the first key is ignored.
			/// </summary>
			public static bool TryParse(string value, out FontAdjustment result)
			{
				result = new FontAdjustment();
				bool success = false;

				if (!string.IsNullOrEmpty(value))
				{
					const int LengthOfFamily = 6 /*"'Family'.Length*/;
					const int LengthOfSize = 4 /*"'Size'.Length*/;
					const int LengthOfStyle = 5 /*"'Style'.Length*/;
					int lengthOfValue = value.Length;
					var list = new List<Tuple<string, int, int>>();
					string type = null;
					int startIndex = 0;

					value = value.Trim();
					lengthOfValue = value.Length;

					while (true)
					{
						// Each pass finds the next ':' and closes the part opened by the previous
						// pass; the last part ends at the end of the string.
						int index1 = value.IndexOf(":", startIndex, StringComparison.Ordinal);
						string lastType = null;
						int lastStartIndex = -1;
						int index2;

						if (index1 > -1)
						{
							lastStartIndex = index1 + 1;

							while (lengthOfValue > lastStartIndex &&
								   char.IsWhiteSpace(value, lastStartIndex))
							{
								lastStartIndex++;
							}

							// The key must end right at the colon; Family is tried first, then
							// Size, then Style.
							int beginTypeIndex = index1 - LengthOfFamily;

							if (beginTypeIndex > -1 &&
								string.Equals(value.Substring(beginTypeIndex, LengthOfFamily), "Family", StringComparison.OrdinalIgnoreCase))
							{
								lastType = "Family";
							}
							else
							{
								beginTypeIndex = index1 - LengthOfSize;

								if (beginTypeIndex > -1 &&
									string.Equals(value.Substring(beginTypeIndex, LengthOfSize), "Size", StringComparison.OrdinalIgnoreCase))
								{
									lastType = "Size";
								}
								else
								{
									beginTypeIndex = index1 - LengthOfStyle;

									if (beginTypeIndex > -1 &&
										string.Equals(value.Substring(beginTypeIndex, LengthOfStyle), "Style", StringComparison.OrdinalIgnoreCase))
									{
										lastType = "Style";
									}
								}
							}

							// A colon with no known key before it, such as one inside a family
							// name, fails the whole parse, including parts already found.
							if (lastType == null)
							{
								success = false;
								break;
							}

							index2 = beginTypeIndex - 1;

							// Walks back over white space and commas so the previous part ends
							// after its last real character, as in "Size: 10 <unit>, Style: Bold".
							while (index2 > -1 &&
								   (char.IsWhiteSpace(value, index2) ||
									value[index2] == ','))
							{
								index2--;
							}
						}
						else
						{
							index2 = lengthOfValue - 1;
						}

						// The first pass has no open part, so success becomes true only once a
						// keyed part is closed; a string without any ':' returns false.
						if (type != null)
						{
							list.Add(new Tuple<string, int, int>(type, startIndex, index2 + 1 - startIndex));
							success = true;
						}

						type = lastType;
						startIndex = lastStartIndex;

						if (index1 <= -1)
						{
							break;
						}
					}

					// Parts are applied in order, so a repeated key overwrites the earlier one.
					if (success)
					{
						foreach (var tuple in list)
						{
							int endIndex = tuple.Item2 + tuple.Item3;

							switch (tuple.Item1)
							{
								case "Family":
									result._FamilyName = value.Substring(tuple.Item2, tuple.Item3);
									break;
								// Size text is an optional + or - (Add or Remove; none means Set),
								// then digits and dots, optional white space, and a unit name
								// handed to GraphicsUnitHelper.TryGetValue. The unit is required:
								// a number that runs to the end of the part fails.
								case "Size":
									int startIndex2 = tuple.Item2;

									switch (value[startIndex2])
									{
										case '+':
											result._SizeAdjustmentType = FontAdjustmentType.Add;
											startIndex2++;
											break;
										case '-':
											result._SizeAdjustmentType = FontAdjustmentType.Remove;
											startIndex2++;
											break;
										default:
											result._SizeAdjustmentType = FontAdjustmentType.Set;
											break;
									}

									while (startIndex2 <= endIndex && char.IsWhiteSpace(value, startIndex2))
									{
										startIndex2++;
									}

									int index2 = startIndex2;

									// Only digits and '.' are taken, so the number carries no sign
									// or exponent of its own.
									while (index2 < endIndex && (char.IsDigit(value, index2) || value[index2] == '.'))
									{
										index2++;
									}

									if (index2 >= endIndex ||
										!float.TryParse(value.Substring(startIndex2, index2 - startIndex2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result._Size))
									{
										success = false;
									}
									else
									{
										int index3 = index2;

										while (index3 < endIndex && char.IsWhiteSpace(value, index3))
										{
											index3++;
										}

										if (index3 >= endIndex ||
											!GraphicsUnitHelper.TryGetValue(value.Substring(index3, endIndex - index3), out result._Units))
										{
											success = false;
										}
									}
									break;
								// Style text is an optional + or - followed by FontStyle names
								// read case-insensitively by Enum.TryParse; combined flags such as
								// "Bold, Italic" work because commas inside a part are kept.
								case "Style":
									int startIndex3 = tuple.Item2;

									switch (value[startIndex3])
									{
										case '+':
											result._StyleAdjustmentType = FontAdjustmentType.Add;
											startIndex3++;
											break;
										case '-':
											result._StyleAdjustmentType = FontAdjustmentType.Remove;
											startIndex3++;
											break;
										default:
											result._StyleAdjustmentType = FontAdjustmentType.Set;
											break;
									}

									while (startIndex3 <= endIndex && char.IsWhiteSpace(value, startIndex3))
									{
										startIndex3++;
									}

									if (startIndex3 >= endIndex ||
										!Enum.TryParse(value.Substring(startIndex3, endIndex - startIndex3), true, out result._Style))
									{
										success = false;
									}
									break;
								default:
									success = false;
									break;
							}

							if (!success)
							{
								break;
							}
						}
					}
				}

				return success;
			}

			/// <summary>
			/// None means the part was absent; Set, Add and Remove apply to size and style alike.
			/// </summary>
			private enum FontAdjustmentType
			{
				None,
				Set,
				Add,
				Remove
			}
		}

		/// <summary>
		/// One "&lt;operator&gt;&lt;number&gt;" term, used for each component of a padding or a
		/// size.
		/// </summary>
		private class NumericAdjustment
		{
			private AdjustType _Type;
			private float _Value;

			private NumericAdjustment()
			{ }

			/// <summary>
			/// Computes in float and truncates toward zero, so 5 with "*1.5" gives 7 and 7 with
			/// "/2" gives 3.
			/// </summary>
			public int Apply(int value)
			{
				int result;

				switch (_Type)
				{
					case AdjustType.None:
						result = value;
						break;
					case AdjustType.Add:
						result = (int)(value + _Value);
						break;
					case AdjustType.Subtract:
						result = (int)(value - _Value);
						break;

					case AdjustType.Multiply:
						result = (int)(value * _Value);
						break;
					case AdjustType.Divide:
						result = (int)(value / _Value);
						break;

					case AdjustType.Equal:
						result = (int)_Value;
						break;

					default:
						throw new InvalidOperationException();
				}

				return result;
			}

			/// <summary>
			/// Same operations as the int overload, without truncation.
			/// </summary>
			public float Apply(float value)
			{
				float result;

				switch (_Type)
				{
					case AdjustType.None:
						result = value;
						break;
					case AdjustType.Add:
						result = value + _Value;
						break;
					case AdjustType.Subtract:
						result = value - _Value;
						break;

					case AdjustType.Multiply:
						result = value * _Value;
						break;
					case AdjustType.Divide:
						result = value / _Value;
						break;

					case AdjustType.Equal:
						result = _Value;
						break;

					default:
						throw new InvalidOperationException();
				}

				return result;
			}

			/// <summary>
			/// The first character must be +, -, *, / or =, followed by a number in invariant
			/// culture; a bare number such as "5" or a lone operator fails, so setting a value
			/// takes "=5", while "-5" subtracts 5.
			/// </summary>
			public static bool TryParse(string value, out NumericAdjustment result)
			{
				result = null;

				if (!string.IsNullOrEmpty(value))
				{
					AdjustType type;
					float number;

					switch (value[0])
					{
						case '*':
						case '+':
						case '-':
						case '/':
						case '=':
							type = AdjustType.None;

							switch (value[0])
							{
								case '+':
									type = AdjustType.Add;
									break;
								case '-':
									type = AdjustType.Subtract;
									break;

								case '*':
									type = AdjustType.Multiply;
									break;
								case '/':
									type = AdjustType.Divide;
									break;

								case '=':
									type = AdjustType.Equal;
									break;
							}

							if (float.TryParse(value.Substring(1), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
							{
								result = new NumericAdjustment { _Type = type, _Value = number };
							}
							break;
					}
				}

				return result != null;
			}

			private enum AdjustType
			{
				None,
				Add,
				Subtract,
				Multiply,
				Divide,
				Equal
			}
		}

		private class PaddingAdjustment : AdjustmentBase<Padding, Padding>
		{
			/// <summary>
			/// One term for all sides, two for the horizontal and vertical pairs, or four for the
			/// individual sides.
			/// </summary>
			private NumericAdjustment[] _NumericAdjustments;

			/// <summary>
			/// With two terms the first applies to Left and Right and the second to Top and Bottom;
			/// "+2, *2" on Padding(1, 3, 5, 7) gives (3, 6, 7, 14). Any other count returns false.
			/// </summary>
			public override bool TryAdjust(Padding value, out Padding result)
			{
				bool success = false;

				result = default(Padding);

				switch (_NumericAdjustments.Length)
				{
					case 1:
						result = new Padding(_NumericAdjustments[0].Apply(value.Left),
											 _NumericAdjustments[0].Apply(value.Top),
											 _NumericAdjustments[0].Apply(value.Right),
											 _NumericAdjustments[0].Apply(value.Bottom));
						success = true;
						break;

					case 2:
						result = new Padding(_NumericAdjustments[0].Apply(value.Left),
											 _NumericAdjustments[1].Apply(value.Top),
											 _NumericAdjustments[0].Apply(value.Right),
											 _NumericAdjustments[1].Apply(value.Bottom));
						success = true;
						break;

					case 4:
						result = new Padding(_NumericAdjustments[0].Apply(value.Left),
											 _NumericAdjustments[1].Apply(value.Top),
											 _NumericAdjustments[2].Apply(value.Right),
											 _NumericAdjustments[3].Apply(value.Bottom));
						success = true;
						break;
				}

				return success;
			}

			public static bool TryParse(string value, out PaddingAdjustment result)
			{
				result = null;

				if (!string.IsNullOrEmpty(value))
				{
					// Commas always separate terms, so a thousands separator inside a number
					// cannot be used even though NumericAdjustment accepts one; three terms are
					// rejected.
					var adjustments = value.Split(',').Select(x => x.Trim().Replace(" ", string.Empty)).ToArray();

					if (adjustments.Length == 1 ||
						adjustments.Length == 2 ||
						adjustments.Length == 4)
					{
						var numericAdjustments = new NumericAdjustment[adjustments.Length];

						for (int i = 0; i < adjustments.Length; i++)
						{
							// One bad term discards the whole list.
							if (!NumericAdjustment.TryParse(adjustments[i], out var numericAdjustment))
							{
								numericAdjustments = null;
								break;
							}

							numericAdjustments[i] = numericAdjustment;
						}

						if (numericAdjustments != null)
						{
							result = new PaddingAdjustment { _NumericAdjustments = numericAdjustments };
						}
					}
				}

				return result != null;
			}
		}

		private class SizeAdjustment : AdjustmentBase<Size, Size>
		{
			/// <summary>
			/// One term for both dimensions, or two for width and height.
			/// </summary>
			private NumericAdjustment[] _NumericAdjustments;

			/// <summary>
			/// "*2" on Size(10, 20) gives (20, 40), and "+5, =0" gives (15, 0).
			/// </summary>
			public override bool TryAdjust(Size value, out Size result)
			{
				bool success = false;

				result = default(Size);

				switch (_NumericAdjustments.Length)
				{
					case 1:
						result = new Size(_NumericAdjustments[0].Apply(value.Width),
											 _NumericAdjustments[0].Apply(value.Height));
						success = true;
						break;

					case 2:
						result = new Size(_NumericAdjustments[0].Apply(value.Width),
											 _NumericAdjustments[1].Apply(value.Height));
						success = true;
						break;
				}

				return success;
			}

			public static bool TryParse(string value, out SizeAdjustment result)
			{
				result = null;

				if (!string.IsNullOrEmpty(value))
				{
					// Same splitting as PaddingAdjustment, limited to one or two terms.
					var adjustments = value.Split(',').Select(x => x.Trim().Replace(" ", string.Empty)).ToArray();

					if (adjustments.Length == 1 ||
						adjustments.Length == 2)
					{
						var numericAdjustments = new NumericAdjustment[adjustments.Length];

						for (int i = 0; i < adjustments.Length; i++)
						{
							if (!NumericAdjustment.TryParse(adjustments[i], out var numericAdjustment))
							{
								numericAdjustments = null;
								break;
							}

							numericAdjustments[i] = numericAdjustment;
						}

						if (numericAdjustments != null)
						{
							result = new SizeAdjustment { _NumericAdjustments = numericAdjustments };
						}
					}
				}

				return result != null;
			}
		}
	}
}
