/*
 * Common contract for nodes of the print hierarchy: position (Copy, Depth, Index), Name and Path,
 * a parent link, parameters, XML conversion and cloning. GetReplacedParameterValue takes a
 * non-null string.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region using

	using System.IO;

	#endregion

	#region Class : IPrintObject

	public interface IPrintObject : IXmlConvertible, ICloneable
	{
		int Copy { get; }

		int Depth { get; }

		int Index { get; }

		string Name { get; }

		IPrintParameterDictionary<string, string> Parameters { get; }

		IPrintObject Parent { get; }

		string Path { get; }

		string GetReplacedParameterValue( [NotNull] string value );
	}

	#endregion
}
