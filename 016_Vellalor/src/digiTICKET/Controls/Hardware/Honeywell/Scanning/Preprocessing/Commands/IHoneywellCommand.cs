using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands
{
	/// <summary>
	/// Provides access to a command supported by the Honeywell Scanner.
	/// </summary>
	interface IHoneywellCommand
	{
		/// <summary>
		/// Three prefix bytes open every command; parsing matches a reply on them.
		/// </summary>
		Byte PrefixByte1 { get; }
		Byte PrefixByte2 { get; }
		Byte PrefixByte3 { get; }
	}
}
