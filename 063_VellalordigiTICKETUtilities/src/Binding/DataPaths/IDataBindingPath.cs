using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
	/// <summary>
	/// Describes a binding path both as a settable string and as a read-only ordered list of steps.
	/// It also carries the source type, the separator character and the resulting target type.
	/// </summary>
	public interface IDataBindingPath : IReadOnlyList<IDataPathStep>
	{
		string Path { get; set; }

		Type SourceType { get; set; }

		char StepSeperator { get; }

		Type TargetType { get; }
	}
}
