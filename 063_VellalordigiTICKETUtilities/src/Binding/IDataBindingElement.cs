/*
 * Defines one bindable element with a name, a settable source type and a target type. TryGetValue
 * and TrySetValue follow the try pattern against a source the annotations mark non-null, and the
 * value being set may be null.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public interface IDataBindingElement
	{
		string Name { get; }

		Type SourceType { get; set; }

		Type TargetType { get; }

		bool TryGetValue([NotNull] object source, out object result);

		bool TrySetValue([NotNull] object source, [CanBeNull] object value);
	}
}
