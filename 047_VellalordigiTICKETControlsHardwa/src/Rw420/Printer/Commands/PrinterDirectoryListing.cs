/*
 * Turns a printer's directory-listing reply into the drive, search pattern and free-byte count it
 * reports, plus an enumerable list of PrinterFile entries. TryParse is the only way to build an
 * instance. It strips framing characters, reads the drive and pattern header, and splits the rest
 * into carriage-return-separated entries. The last entry is read as the free-space line, and every
 * other entry goes through PrinterFile.TryParse.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands {
	internal class PrinterDirectoryListing : IEnumerable<PrinterFile> {
		private IList<PrinterFile> _Files = new List<PrinterFile>();

		public PrinterDrive Source { get; private set; }
		public string SearchPattern { get; private set; }
		public int BytesAvailable { get; private set; }

		private PrinterDirectoryListing() {
		}

		public IEnumerator<PrinterFile> GetEnumerator() {
			return _Files.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public static bool TryParse(string value, out PrinterDirectoryListing result) {
			result = null;

			const int BytesFreeSeeker = 20;

			if (value != null) {
				value = value
					.Replace("\n", String.Empty)
					.TrimEnd('\r', '\x3')
					.TrimStart('\r', '\x2');

				// Requires more than 20 characters and a leading '-'; because index 0 is '-', any
				// colon sits at index 1 or later, so the drive character read just before it
				// always exists.
				if (value.Length > BytesFreeSeeker && value[0] == '-') {
					int nSearchSpecIndexStart = value.IndexOf(':');
					if (nSearchSpecIndexStart > -1) {
						// The pattern runs from after the colon to the first NUL character, and
						// the entries start after that NUL.
						int nSearchSpecLength = value.IndexOf('\x0', nSearchSpecIndexStart);
						if (nSearchSpecLength > -1) {
							PrinterDrive drSource;
							if (PrinterCommands.TryParsePrinterDrive(value[nSearchSpecIndexStart - 1], out drSource)) {
								string[] sEntries = value
									.Substring(nSearchSpecLength + 1)
									.Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);

								string sLastEntry = sEntries.Length > 0 ? sEntries[sEntries.Length - 1] : String.Empty;
								int nLastEntryByteIndex;
								int nBytesAvailable;
								// For "- 1024 bytes free", "bytes free" is at index 7,
								// Substring(1, 6) gives " 1024 ", and trimming and parsing yields
								// 1024.
								if (sLastEntry.Length > 1 && sLastEntry[0] == '-' && (nLastEntryByteIndex = sLastEntry.IndexOf("bytes free")) > -1 && Int32.TryParse(sLastEntry.Substring(1, nLastEntryByteIndex - 1).Trim(), out nBytesAvailable)) {
									result = new PrinterDirectoryListing {
										Source = drSource,
										SearchPattern = value.Substring(nSearchSpecIndexStart + 1, nSearchSpecLength - (nSearchSpecIndexStart + 1)).TrimEnd(),
										BytesAvailable = nBytesAvailable
									};

									for (int nEntryIndex = 0; nEntryIndex < sEntries.Length - 1; nEntryIndex++) {
										PrinterFile pfFile;
										// A single entry that fails to parse discards the whole
										// listing, so TryParse returns false.
										if (!PrinterFile.TryParse(drSource, sEntries[nEntryIndex], out pfFile)) {
											result = null;
											break;
										}

										result._Files.Add(pfFile);
									}
								}
							}
						}
					}
				}
			}

			return result != null;
		}
	}
}
