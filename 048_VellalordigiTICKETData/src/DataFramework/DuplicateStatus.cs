/*
 * Duplicate states of a record, as plain values and as a combinable flags mask.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public enum DuplicateStatuse {
		None = 0,
		IsDuplicate = 1,
		IsResolved = 2,
	}

	[Flags]
	public enum DuplicateStatusBitmaskFlags {
		None = 0,
		IsDuplicate = 1,
		IsResolved = 2,
	}
}
