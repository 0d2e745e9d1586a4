/*
 * Exposes a window's style and extended-style bits as typed properties, reading and writing them
 * through a StyleHandler that caches both values. Each setter changes only the cached bits;
 * nothing reaches the window until AcceptChanges is called, and IsChanged reports whether a write
 * is pending. ControlStyler maps general window flags and the border style. TextBoxStyler adds
 * edit-control flags by routing ES values through the generic helpers into the same basic style
 * value. Pairs of mutually exclusive flags, such as alignment or casing, are mapped to one enum
 * value by GetTriple and SetTriple.
 */
using System.ComponentModel;
using System.Native;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
	public class ControlStyler : IChangeTracking
	{
		internal StyleHandler StyleHandler { get; private set; }

		public BorderStyle BorderStyle
		{
			get { return GetBorderStyle(); }
			set { SetBorderStyle(value); }
		}

		public bool Enabled
		{
			// Inverted: the property is true when the DISABLED bit is clear, and setting it to
			// true clears that bit.
			get { return !(IsSet(WS.DISABLED)); }
			set { Update(WS.DISABLED, !value); }
		}

		public bool TabStop
		{
			get { return IsSet(WS.TABSTOP); }
			set { Update(WS.TABSTOP, value); }
		}

		public bool Visible
		{
			get { return IsSet(WS.VISIBLE); }
			set { Update(WS.VISIBLE, value); }
		}

		#region Instantiation

		/// <summary>
		/// Each constructor ends in the StyleHandler constructor, which snapshots the window's
		/// current styles at this point.
		/// </summary>
		public ControlStyler(Control control)
			: this(new StyleHandler(Win32.GetControlHandle(control)))
		{
		}

		public ControlStyler(IntPtr handle)
			: this(new StyleHandler(handle))
		{
		}

		internal ControlStyler(StyleHandler styleHandler)
		{
			StyleHandler = styleHandler;
		}
		#endregion Instantiation

		#region IChangeTracking Implementation

		public void AcceptChanges()
		{
			StyleHandler.AcceptChanges();
		}

		public bool IsChanged
		{
			get { return StyleHandler.IsChanged; }
		}

		// Set the supplied styles.
		protected void Set(WS value)
		{
			// StyleHandler.Style marks the style as changed only when the new value differs, so
			// setting a bit that is already set leaves IsChanged false.
			StyleHandler.Style |= value;
		}

		// Unset the supplied styles.
		protected void Unset(WS value)
		{
			StyleHandler.Style &= ~value;
		}

		// Update the supplied styles based on the isSet parameter.
		protected void Update(WS value, bool isSet)
		{
			if (isSet)
				Set(value);
			else
				Unset(value);
		}

		// Check if the supplied style is set.
		protected bool IsSet(WS value)
		{
			// True when any of the supplied bits is set, not only when all of them are; the same
			// holds for every IsSet overload.
			return (StyleHandler.Style & value) != 0;
		}

		#endregion IChangeTracking Implementation

		#region Extended Style Support

		/// <summary>
		/// Set the supplied extended style values.
		/// </summary>
		protected void Set(WS_EX value)
		{
			StyleHandler.StyleEx |= value;
		}

		/// <summary>
		/// Unset the supplied extended style values.
		/// </summary>
		protected void Unset(WS_EX value)
		{
			StyleHandler.StyleEx &= ~value;
		}

		/// <summary>
		/// Check if the supplied extended styles are set.
		/// </summary>
		protected bool IsSet(WS_EX value)
		{
			return (StyleHandler.StyleEx & value) != 0;
		}

		#endregion Extended Style Support

		#region Extended Style Support

		protected void Update(WS_EX value, bool isSet)
		{
			if (isSet)
				Set(value);
			else
				Unset(value);
		}

		#endregion

		#region Generic Style Support

		/// <summary>
		/// The generic overloads act only on the basic Style value, never on StyleEx, after
		/// converting the argument with Cast.
		/// </summary>
		protected bool IsSet<T>(T value)
			where T : struct // enum
		{
			return (StyleHandler.Style & Cast<T>(value)) != 0;
		}

		protected void Set<T>(T value)
			where T : struct // enum
		{
			StyleHandler.Style |= Cast<T>(value);
		}

		protected void Unset<T>(T value)
			where T : struct // enum
		{
			StyleHandler.Style &= ~Cast<T>(value);
		}

		protected void Update<T>(T value, bool isSet)
			where T : struct // enum
		{
			// Here Cast yields a WS, so these calls bind to the WS overloads rather than back into
			// the generic ones.
			if (isSet)
				Set(Cast<T>(value));
			else
				Unset(Cast<T>(value));
		}

		#endregion Generic Style Support

		#region Modeling Support

		protected TOut GetTriple<T, TOut>(T value1, TOut result1, T value2, TOut result2, TOut defaultResult)
			where T : struct // enum
		{
			// value1 is tested first, so if both bits are set, result1 wins; for example,
			// ES.CENTER and ES.RIGHT both set gives Center.
			if (IsSet(value1))
				return result1;
			else if (IsSet(value2))
				return result2;
			else
				return defaultResult;
		}

		protected void SetTriple<T, TOut>(TOut value, T result1, TOut value1, T result2, TOut value2)
			where T : struct // enum
		{
			// Values are compared with Object.Equals, which boxes the enum arguments; the other
			// flag is cleared before the chosen one is set, so the pair stays exclusive.
			if (Object.Equals(value, value1))
			{
				Unset(result2);
				Set(result1);
			}
			else if (Object.Equals(value, value2))
			{
				Unset(result1);
				Set(result2);
			}
			else
			{
				// Any other value, such as HorizontalAlignment.Left or CharacterCasing.Normal,
				// clears both bits.
				Unset(result1);
				Unset(result2);
			}
		}

		#endregion

		#region Support

		private BorderStyle GetBorderStyle()
		{
			// Without WS.BORDER the result is None even if CLIENTEDGE is set; CLIENTEDGE only
			// tells Fixed3D apart from FixedSingle.
			if (IsSet(WS.BORDER))
			{
				if (IsSet(WS_EX.CLIENTEDGE))
					return BorderStyle.Fixed3D;
				else
					return BorderStyle.FixedSingle;
			}
			else
			{
				return BorderStyle.None;
			}
		}

		private void SetBorderStyle(BorderStyle style)
		{
			// A value outside the three cases leaves both bits unchanged.
			switch (style)
			{
				case BorderStyle.None:
					Unset(WS.BORDER);
					Unset(WS_EX.CLIENTEDGE);
					break;

				case BorderStyle.FixedSingle:
					Set(WS.BORDER);
					Unset(WS_EX.CLIENTEDGE);
					break;

				case BorderStyle.Fixed3D:
					Set(WS.BORDER);
					Set(WS_EX.CLIENTEDGE);
					break;

			}
		}

		protected static T Cast<T>(WS value)
			where T : struct // enum
		{
			return (T)(object)value;
		}

		/// <summary>
		/// Reinterprets the enum by boxing and unboxing, so T must be WS or an enum with the same
		/// underlying type; otherwise the unbox throws InvalidCastException.
		/// </summary>
		protected static WS Cast<T>(T value)
			where T : struct // enum
		{
			return (WS)(object)value;
		}

		#endregion Support
	}

	public class TextBoxStyler : ControlStyler
	{
		#region ES.CENTER, ES.RIGHT, _

		public HorizontalAlignment HorizontalAlignment
		{
			get { return GetHorizontalAlignment(); }
			set { SetHorizontalAlignment(value); }
		}

		public bool Multiline
		{
			get { return IsSet(ES.MULTILINE); }
			set { Update(ES.MULTILINE, value); }
		}

		#endregion ES.CENTER, ES.RIGHT, _

		#region ES.UPPERCASE, ES.LOWERCASE, _

		/// <summary>
		/// Gets or sets the character casing for user input - Normal or force or restrict to Upper or Lower.
		/// </summary>
		public CharacterCasing CharacterCasing
		{
			get { return GetCharacterCasing(); }
			set { SetCharacterCasing(value); }
		}

		public bool Password
		{
			get { return IsSet(ES.PASSWORD); }
			set { Update(ES.PASSWORD, value); }
		}

		public bool AutoHorizontalScroll
		{
			get { return IsSet(ES.AUTOHSCROLL); }
			set { Update(ES.AUTOHSCROLL, value); }
		}

		public bool AutoVerticalScroll
		{
			get { return IsSet(ES.AUTOVSCROLL); }
			set { Update(ES.AUTOVSCROLL, value); }
		}

		public bool HideSelection
		{
			// Inverted like Enabled: HideSelection is true when ES.NOHIDESEL is clear.
			get { return !(IsSet(ES.NOHIDESEL)); }
			set { Update(ES.NOHIDESEL, !value); }
		}

		public bool OemConvert
		{
			get { return IsSet(ES.OEMCONVERT); }
			set { Update(ES.OEMCONVERT, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text box control is read-only.
		/// </summary>
		public bool ReadOnly
		{
			get { return IsSet(ES.READONLY); }
			set { Update(ES.READONLY, value); }
		}

		public bool AcceptReturn
		{
			get { return IsSet(ES.WANTRETURN); }
			set { Update(ES.WANTRETURN, value); }
		}

		public bool NumericInput
		{
			get { return IsSet(ES.NUMBER); }
			set { Update(ES.NUMBER, value); }
		}

		#endregion ES.UPPERCASE, ES.LOWERCASE, _

		#region Instantiation

		public TextBoxStyler(TextBoxBase control)
			: base(control)
		{
		}

		public TextBoxStyler(IntPtr handle)
			: base(handle)
		{
		}
		#endregion Instantiation

		#region Supporting Properties/Methods

		private HorizontalAlignment GetHorizontalAlignment()
		{
			return GetTriple(
				ES.CENTER,
				HorizontalAlignment.Center,
				ES.RIGHT,
				HorizontalAlignment.Right,
				HorizontalAlignment.Left);
		}

		private void SetHorizontalAlignment(HorizontalAlignment value)
		{
			SetTriple(
				value,
				ES.CENTER,
				HorizontalAlignment.Center,
				ES.RIGHT,
				HorizontalAlignment.Right);
		}

		private CharacterCasing GetCharacterCasing()
		{
			return GetTriple(
				ES.UPPERCASE,
				CharacterCasing.Upper,
				ES.LOWERCASE,
				CharacterCasing.Lower,
				CharacterCasing.Normal);
		}

		private void SetCharacterCasing(CharacterCasing value)
		{
			SetTriple(
				value,
				ES.UPPERCASE,
				CharacterCasing.Upper,
				ES.LOWERCASE,
				CharacterCasing.Lower);
		}
		#endregion Supporting Properties/Methods
	}
}
