using System;
using System.Globalization;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	/// <summary>
	/// Describes a data binding: a source object, a path into it, and the WPF converter, parameter
	/// and culture applied to the value. Value can be read and set, while SourceType and TargetType
	/// are read-only and report the types on each side.
	/// </summary>
	public interface IDataBinding
	{
		IValueConverter Converter { get; set; }

		object ConverterParameter { get; set; }

		CultureInfo Culture { get; set; }

		IDataBindingPath Path { get; set; }

		object Source { get; set; }

		Type SourceType { get; }

		Type TargetType { get; }

		object Value { get; set; }
	}
}
