/*
 * Each state, None included, is its own bit, so states combine with bitwise OR.
 */
using System;
namespace Vellalor.digiTICKET.Utilities
{
	[Flags]
	public enum NetworkConnectionStates
	{
		None = (1 << 0),
		Network = (1 << 1),
		Internet = (1 << 2),
		CustomerServer = (1 << 3),
		Forced = (1 << 4)
	}
}
