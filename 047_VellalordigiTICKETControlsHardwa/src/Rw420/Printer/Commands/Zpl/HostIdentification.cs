/*
 * Parses a comma-separated host identification reply with five fields into model, software
 * version, dots per millimetre, memory in KB and options. TryParse is the only way to build an
 * instance.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl
{
	internal class HostIdentification
	{
		public string Model
		{
			get;
			private set;
		}

		public Version SoftwareVersion
		{
			get;
			private set;
		}

		public int DotsPerMm
		{
			get;
			private set;
		}

		public int MemoryKB
		{
			get;
			private set;
		}

		public string Options
		{
			get;
			private set;
		}
		
		private HostIdentification()
		{
		}
		
		public static bool TryParse(string value, out HostIdentification result)
		{
			result = null;
			if (value != null)
			{
				// Trailing CR and LF are removed so the last field carries no line ending.
				value = value.TrimEnd('\r', '\n');
				var items = value.Split(',');
				// A field count other than five returns false. A malformed field instead throws
				// from Version, int.Parse or GetMemoryKB.
				if (items.Length == 5)
				{
					// The version field's first character is skipped, so a field such as X1.2
					// gives version 1.2.
					result = new HostIdentification
					{
						Model = items[0],
						SoftwareVersion = new Version(items[1].Substring(1)),
						DotsPerMm = int.Parse(items[2]),
						MemoryKB = GetMemoryKB(items[3]),
						Options = items[4]
					};
				}
			}
			return result != null;
		}

		private static int GetMemoryKB(string value)
		{
			int result;
			if (value.EndsWith("KB"))
			{
				result = int.Parse(value.Substring(0, value.Length - 2));
			}
			else if (value.EndsWith("MB"))
			{
				// MB values are converted to KB, so 2MB gives 2048.
				result = int.Parse(value.Substring(0, value.Length - 2)) * 1024;
			}
			else
			{
				// Any suffix other than KB or MB throws, and the exception passes out through
				// TryParse.
				throw new FormatException();
			}
			return result;
		}
	}
}
