/*
 * Unpacks a 32-bit keystroke word into a repeat count, scan code, extended-key flag, context code
 * and two key-state flags, each read by Win32.GetBitValue from a fixed starting bit: 0, 16, 24,
 * 29, 30 and 31.
 */
namespace System.Native
{
	/// <summary>
	/// Represents a keyboard message retrieved from the message queue.
	/// </summary>
	public struct KEYBOARDMESSAGE
	{
		private uint Value;

		public ushort RepeatCount
		{
			get { return (ushort)Win32.GetBitValue(this.Value, 0, 15); }
		}

		public ushort ScanCode
		{
			get { return (ushort)Win32.GetBitValue(this.Value, 16, 7); }
		}

		public bool IsExtendedKey
		{
			get { return Win32.GetBitValue(this.Value, 24, 1) != 0; }
		}

		public bool ContextCode
		{
			get { return Win32.GetBitValue(this.Value, 29, 1) != 0; }
		}

		public bool KeyWasPressed
		{
			get { return Win32.GetBitValue(this.Value, 30, 1) != 0; }
		}

		public bool KeyIsPressed
		{
			get { return Win32.GetBitValue(this.Value, 31, 1) != 0; }
		}
	}
}
