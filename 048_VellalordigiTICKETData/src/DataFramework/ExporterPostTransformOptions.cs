/*
 * Flags for steps applied after an export transform; Zip is the only one.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	[Flags]
	public enum ExporterPostTransformOptions  {
		None = 0,
		Zip = 1,
	}
}
