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
		Complete = 1 << 16
	}
}
