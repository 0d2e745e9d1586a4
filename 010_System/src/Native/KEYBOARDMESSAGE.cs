namespace System.Native
{
	/// <summary>
	///  The KEYBOARDMESSAGE structure describes several attributes of a keyboard input message.
	/// </summary>
	public struct KEYBOARDMESSAGE
	{
		/// <summary>
		/// Laid out like a keyboard message lParam. The repeat count is in the low word and the
		/// scan code in bits 16 to 23. Bit 24 is the extended flag and bit 29 the context code. Bit
		/// 30 is the previous state and bit 31 the transition.
		/// </summary>
		private uint Value;

		/// <summary>
		///  Gets the repeat count, which is the number of times the keystroke is repeated as a result of
		///  the user holding down the key. In our case this would always be 1
		/// </summary>
		public ushort RepeatCount
		{
			get { return (ushort)Win32.GetBitValue(Value, 0, 15); }
		}

		/// <summary>
		/// Gets the scan code.
		/// </summary>
		public ushort ScanCode
		{
			get { return (ushort)Win32.GetBitValue(Value, 16, 7); }
		}

		/// <summary>
		/// Gets whether the key is an extended key, such as the right-hand ALT and CTRL keys that appear on an
		/// enhanced 101- or 102-key keyboard.
		/// </summary>
		public bool IsExtendedKey
		{
			get { return (bool)Win32.GetBitValue(Value, 24, 1); }
		}

		/// <summary>
		/// Gets whether the ALT key was pressed.
		/// <para>The context code bit is always 0 for a WM_KEYDOWN, WM_KEYUP, WM_CHAR, or WM_DEADCHAR message.</para>
		/// </summary>
		public bool ContextCode
		{
			get { return (bool)Win32.GetBitValue(Value, 29, 1); }
		}

		/// <summary>
		/// Gets the previous key state. The value is always 0 for a WM_KEYDOWN message; that is really a check to see if this is a repeat message.
		/// </summary>
		public bool KeyWasPressed
		{
			get { return (bool)Win32.GetBitValue(Value, 30, 1); }
		}

		/// <summary>
		/// Gets the transition state. The value is always 1 for a WM_KEYUP message.
		/// </summary>
		public bool KeyIsPressed
		{
			get { return (bool)Win32.GetBitValue(Value, 31, 1); }
		}
	}
}
