using System;

namespace Vellalor.digiTICKET.Modules.Modules
{
	/// <summary>
	/// Describes the state of a module.
	/// </summary>
	[Flags]
	public enum ModuleStates
	{
		/// <summary>
		/// The module is awaiting entry.
		/// </summary>
		None = 0,
		/// <summary>
		/// The ticket has been printed.
		/// </summary>
		Printed = 1 << 0,
		/// <summary>
		/// The module is awaiting, or being finalized.
		/// </summary>
		Finalizing = 1 << 12,
		/// <summary>
		/// The ticket has been printed, is awaiting finalization, and will then be ready to receive next scan.
		/// </summary>
		Complete = 1 << 16,
		// The states below are those the customer modules test (GetLockedElements, page changes).
		/// <summary>A new data object is being entered.</summary>
		Add = 1 << 1,
		/// <summary>The module was opened on a stored data object.</summary>
		IncidentSet = 1 << 2,
		IsScreenLoad = 1 << 3,
		IsAppend = 1 << 4,
		IsEditNotFinalized = 1 << 5,
		IsEditFinalized = 1 << 6,
		IsLocked = 1 << 7,
		Scanning = 1 << 8,
		Parking = 1 << 9,
		Voice = 1 << 10,
		TabletMode = 1 << 11,
		Finalized = 1 << 13,
		LockedAfterPrinting = 1 << 14,
		LockedAfterComplete = 1 << 15,
		ForceLock = 1 << 17
	}
}
