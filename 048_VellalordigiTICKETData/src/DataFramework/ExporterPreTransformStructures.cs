/*
 * Two flag sets for exports: the attachments to add and which incident or ticket structure to
 * include. Powers of two combine, so Photo|Signature is 5.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	[Flags]
	public enum ExporterPreTransformAdditions {
		None = 0,
		Photo = 1,
		VoiceNote = 2,
		Signature = 4,
		Fingerprint = 8,
		Sketch = 16,
		PdfIncident = 32,
		PdfTicket = 64,
	}

	[Flags]
	public enum ExporterPreTransformStructures {
		None = 0,
		IsSingleIncident = 1,
		IsSingleTicket = 2,
		IncludeAllTickets = 4,
	}
}
