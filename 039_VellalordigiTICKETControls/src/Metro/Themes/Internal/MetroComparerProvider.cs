/*
 * Maps a Type to a non-generic equality comparer and keeps one shared instance in Default. Each
 * lookup first checks a dictionary seeded with custom comparers for fonts, colors, cursors, pen
 * descriptors, border colors and color pairs. Any other type gets EqualityComparer<T>.Default,
 * which is built by reflection and stored so that later lookups reuse it. MetroComparerProvider<T>
 * resolves its comparer once per T from the shared instance. BorderColorsComparer compares each
 * edge through MetroComparerProvider<Color>.Default, which resolves to the seeded ColorComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

// ReSharper disable once CheckNamespace

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal {
	internal class MetroComparerProvider : IAssociatedItemProvider<Type, IEqualityComparer> {
		#region IAssociatedItemProvider Implementation

		Boolean IAssociatedItemProvider.TryGetItem (Object value, out Object result) {
			IEqualityComparer comparer;

			// The cast throws InvalidCastException for a non-Type argument. A null Type passes
			// through and yields false.
			result = TryGetItem((Type)value, out comparer) ? comparer : null;

			return result != null;
		}

		Boolean IAssociatedItemProvider<IEqualityComparer>.TryGetItem (Object value, out IEqualityComparer result) {
			return TryGetItem((Type)value, out result);
		}

		/// <summary>
		/// On a miss the default comparer is created and cached. IFormatProvider is seeded with
		/// null, so the dictionary lookup succeeds with null and nothing is created; that type
		/// always returns false.
		/// </summary>
		public Boolean TryGetItem (Type value, out IEqualityComparer result) {
			result = null;

			if (value != null) {
				if (!_Comparers.TryGetValue(value, out result)) {
					_Comparers[value] = result = CreateDefault(value);
				}
			}

			return result != null;
		}

		#endregion

		#region Methods

		public Boolean TryGetItem<T> (out IEqualityComparer<T> result) {
			IEqualityComparer untypedComparer;

			// The cached comparer may not implement the generic interface for T. In that case the
			// "as" cast leaves null and the method reports false.
			result = TryGetItem(typeof(T), out untypedComparer) ? untypedComparer as IEqualityComparer<T> : null;

			return result != null;
		}

		#endregion

		#region Static Fields

		static MetroComparerProvider _Default = new MetroComparerProvider();

		#endregion

		#region Static Properties

		public static MetroComparerProvider Default {
			get {
				return _Default;
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Builds EqualityComparer&lt;type&gt; and reads its static Default property through
		/// MetroMemberInfoCache. The framework's default comparer also implements the non-generic
		/// IEqualityComparer, which is what makes the cast valid.
		/// </summary>
		static IEqualityComparer CreateDefault (Type type) {
			var definition = typeof(EqualityComparer<>).MakeGenericType(type);

			return (IEqualityComparer)MetroMemberInfoCache.GetPropertyValue(definition, "Default");
		}

		#endregion

		#region Fields

		/// <summary>
		/// Seed entries take precedence over CreateDefault. An entry's value is returned even when
		/// it is null.
		/// </summary>
		IDictionary<Type, IEqualityComparer> _Comparers = new Dictionary<Type, IEqualityComparer> {
			{ typeof(Font), new FontComparer() },
			{
				typeof(KeyValuePair<Color, Color>),
				new KeyValuePairComparer<Color, Color>(new ColorComparer(), new ColorComparer())
			},
			{ typeof(Cursor), new CursorComparer() },
			{ typeof(Color), new ColorComparer() },
			{ typeof(IFormatProvider), null },
			{ typeof(PenDescriptor), new PenDescriptorComparer() },
			{ typeof(BorderColors), new BorderColorsComparer() }
		};

		#endregion

		#region Nested Types

		/// <summary>
		/// Compares the four edge colors by ARGB value. Any argument that is not a BorderColors,
		/// including null, is treated as BorderColors.Empty, so null equals Empty.
		/// </summary>
		class BorderColorsComparer : IEqualityComparer<BorderColors>, IEqualityComparer {
			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				return Equals(x as BorderColors? ?? BorderColors.Empty, y as BorderColors? ?? BorderColors.Empty);
			}

			Int32 IEqualityComparer.GetHashCode (Object obj) {
				return GetHashCode(obj as BorderColors? ?? BorderColors.Empty);
			}

			#endregion

			#region IEqualityComparer<BorderColors> Members

			public Boolean Equals (BorderColors x, BorderColors y) {
				var equalityComparer = MetroComparerProvider<Color>.Default;

				return equalityComparer.Equals(x.Left, y.Left) && equalityComparer.Equals(x.Top, y.Top) &&
				       equalityComparer.Equals(x.Right, y.Right) && equalityComparer.Equals(x.Bottom, y.Bottom);
			}

			public Int32 GetHashCode (BorderColors obj) {
				var equalityComparer = MetroComparerProvider<Color>.Default;

				// Left is hashed unscaled, while Top, Right and Bottom are each multiplied by 397
				// before all four are XORed.
				return equalityComparer.GetHashCode(obj.Left) ^
				       (equalityComparer.GetHashCode(obj.Top)   * 397) ^
				       (equalityComparer.GetHashCode(obj.Right) * 397) ^
				       (equalityComparer.GetHashCode(obj.Bottom) * 397);
			}

			#endregion
		}

		/// <summary>
		/// Two colors are equal when their ToArgb values match, so a named color and an unnamed
		/// color with the same channels compare equal.
		/// </summary>
		class ColorComparer : IEqualityComparer<Color>, IEqualityComparer {
			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				// Plain Color values are used directly, and BorderColors values go through their
				// explicit conversion to Color. Anything else, including null, becomes
				// Color.Empty.
				return Equals(x: x as Color? ?? ((x is BorderColors)
				                                 ? (Color) (BorderColors) x
				                                 : Color.Empty),
				              y: y as Color? ?? ((y is BorderColors)
				                                 ? (Color) (BorderColors) y
				                                 : Color.Empty));
			}

			Int32 IEqualityComparer.GetHashCode (Object obj) {
				return GetHashCode(obj as Color? ?? ((obj is BorderColors)
				                                     ? (Color) (BorderColors) obj
				                                     : Color.Empty));
			}

			#endregion

			#region IEqualityComparer<Color> Members

			public Boolean Equals (Color x, Color y) {
				// Int32.GetHashCode returns the integer itself, so comparing the hashes compares
				// the ARGB values exactly.
				return GetHashCode(x) == GetHashCode(y);
			}

			public Int32 GetHashCode (Color obj) {
				return obj.ToArgb().GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Cursors compare by native handle rather than by reference.
		/// </summary>
		class CursorComparer : IEqualityComparer<Cursor>, IEqualityComparer {
			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				return Equals(x: x as Cursor, y: y as Cursor);
			}

			/// <summary>
			/// A null or non-Cursor argument throws ArgumentException instead of hashing as empty.
			/// </summary>
			public Int32 GetHashCode (Object obj) {
				var cursor = obj as Cursor;

				if (cursor == null) {
					throw new ArgumentException("obj");
				}

				return GetHashCode(cursor);
			}

			#endregion

			#region IEqualityComparer<Cursor> Members

			public Boolean Equals (Cursor x, Cursor y) {
				if (ReferenceEquals(x, y)) {
					return true;
				}

				if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
					return false;
				}

				return GetHashCode(x) == GetHashCode(y);
			}

			public Int32 GetHashCode (Cursor obj) {
				if (obj == null) {
					throw new ArgumentNullException("obj");
				}

				return obj.Handle.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Compares fonts by name, family, character set, vertical flag, style, size, unit and
		/// system-font flag. These are combined into a hash that Equals then compares.
		/// </summary>
		class FontComparer : IEqualityComparer<Font>, IEqualityComparer {
			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				return Equals(x: x as Font, y: y as Font);
			}

			/// <summary>
			/// A null or non-Font argument throws ArgumentException.
			/// </summary>
			public Int32 GetHashCode (Object obj) {
				var font = obj as Font;

				if (font == null) {
					throw new ArgumentException("obj");
				}

				return GetHashCode(font);
			}

			#endregion

			#region IEqualityComparer<Font> Members

			public Boolean Equals (Font x, Font y) {
				if (ReferenceEquals(x, y)) {
					return true;
				}

				if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
					return false;
				}

				// Equality here means equal combined hash codes rather than a field-by-field
				// comparison.
				return GetHashCode(x) == GetHashCode(y);
			}

			public Int32 GetHashCode (Font obj) {
				if (obj == null) {
					throw new ArgumentNullException("obj");
				}

				return (obj.Name.GetHashCode())     ^
				       (obj.FontFamily.Name.GetHashCode() * 397) ^
				       (obj.GdiCharSet.GetHashCode()      * 397) ^
				       (obj.GdiVerticalFont.GetHashCode() * 397) ^
				       (obj.Style.GetHashCode()           * 397) ^
				       (obj.Size.GetHashCode()            * 397) ^
				       (obj.Unit.GetHashCode()            * 397) ^
				       (obj.IsSystemFont.GetHashCode()    * 397);
			}

			#endregion
		}

		/// <summary>
		/// Combines one key comparer and one value comparer into a pair comparer. The seeded
		/// instance uses ColorComparer for both sides.
		/// </summary>
		class KeyValuePairComparer<TKey, TValue> : IEqualityComparer<KeyValuePair<TKey, TValue>>, IEqualityComparer {
			#region Fields

			readonly IEqualityComparer<TKey>   _KeyComparer;
			readonly IEqualityComparer<TValue> _ValueComparer;

			#endregion

			#region Constructors

			public KeyValuePairComparer (IEqualityComparer<TKey> keyComparer, IEqualityComparer<TValue> valueComparer) {
				_KeyComparer   = keyComparer;
				_ValueComparer = valueComparer;
			}

			#endregion

			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				// Returns false, without throwing, when either argument is not a pair of exactly
				// these type arguments.
				return ((x is KeyValuePair<TKey, TValue>) && (y is KeyValuePair<TKey, TValue>)) &&
				       Equals((KeyValuePair<TKey, TValue>)x, (KeyValuePair<TKey, TValue>)y);
			}

			Int32 IEqualityComparer.GetHashCode (Object obj) {
				// The unboxing cast throws on null or on any other type.
				return GetHashCode((KeyValuePair<TKey, TValue>)obj);
			}

			#endregion

			#region IEqualityComparer<KeyValuePair<TKey,TValue>> Members

			public Boolean Equals (KeyValuePair<TKey, TValue> x, KeyValuePair<TKey, TValue> y) {
				return _KeyComparer.Equals(x.Key, y.Key) && _ValueComparer.Equals(x.Value, y.Value);
			}

			public Int32 GetHashCode (KeyValuePair<TKey, TValue> obj) {
				// Example: a key hash of 5 and a value hash of 1 give 5 ^ 397 = 392.
				return _KeyComparer.GetHashCode(obj.Key) ^ (_ValueComparer.GetHashCode(obj.Value) * 397);
			}

			#endregion
		}

		/// <summary>
		/// Defers entirely to PenDescriptor's own Equals and GetHashCode, adding only the reference
		/// and null shortcuts.
		/// </summary>
		class PenDescriptorComparer : IEqualityComparer<PenDescriptor>, IEqualityComparer {
			#region IEqualityComparer Implementation

			Boolean IEqualityComparer.Equals (Object x, Object y) {
				return Equals(x: x as PenDescriptor, y: y as PenDescriptor);
			}

			Int32 IEqualityComparer.GetHashCode ([NotNull] Object obj) {
				if (obj == null) {
					throw new ArgumentNullException("obj");
				}

				return obj.GetHashCode();
			}

			#endregion

			#region IEqualityComparer<PenDescriptor> Members

			public Boolean Equals (PenDescriptor x, PenDescriptor y) {
				if (ReferenceEquals(x, y)) {
					return true;
				}

				if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
					return false;
				}

				return x.Equals(y);
			}

			public Int32 GetHashCode (PenDescriptor obj) {
				if (obj == null) {
					throw new ArgumentNullException("obj");
				}

				return obj.GetHashCode();
			}

			#endregion
		}

		#endregion
	}

	/// <summary>
	/// Typed facade over the shared provider. Because _Default is a static field initialized per
	/// closed type, the lookup runs once for each T.
	/// </summary>
	internal class MetroComparerProvider<T> {
		#region Fields

		/// <summary>
		/// If no comparer exists for T, the NotSupportedException raised here surfaces as a
		/// TypeInitializationException on first use of the type.
		/// </summary>
		static IEqualityComparer<T> _Default = GetComparer(MetroComparerProvider.Default);

		#endregion

		#region Properties

		public IEqualityComparer<T> Comparer {
			get {
				return _Comparer;
			}
		}

		public static IEqualityComparer<T> Default {
			get {
				return _Default;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Requires a generic comparer for T from the given provider, and throws
		/// NotSupportedException otherwise.
		/// </summary>
		MetroComparerProvider (MetroComparerProvider comparerProvider) {
			if (!comparerProvider.TryGetItem(out _Comparer)) {
				throw new NotSupportedException();
			}
		}

		#endregion

		#region IEqualityComparer<T> members

		public Boolean Equals (T x, T y) {
			return _Comparer.Equals(x, y);
		}

		public Int32 GetHashCode (T obj) {
			return _Comparer.GetHashCode(obj);
		}

		#endregion

		#region Fields

		IEqualityComparer<T> _Comparer;

		#endregion

		#region Static Methods

		static IEqualityComparer<T> GetComparer (MetroComparerProvider comparerProvider) {
			IEqualityComparer<T> comparer;

			if (!comparerProvider.TryGetItem(out comparer)) {
				throw new NotSupportedException();
			}

			return comparer;
		}

		#endregion
	}
}
