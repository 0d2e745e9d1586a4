/*
 * Combinable flags for export output formats; Xml|Pdf is 3, for example.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	[Flags]
	public enum ExporterTransformTypes {
		None = 0,
		Xml = 1,
		Pdf = 2,
		Report = 4,
	}
}
