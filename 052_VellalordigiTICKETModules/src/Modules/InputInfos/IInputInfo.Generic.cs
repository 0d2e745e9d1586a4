/*
 * Typed variant of an input info whose Value is T. It hides the untyped Value and adds typed
 * TryGetValue and TrySetValue overloads, one of which takes a default value; the context argument
 * may be null.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	[SuppressMessage("Microsoft.Design", "CA1005", Justification = "Design is consistent with .Net.")]
	public interface IInputInfo<T> : IInputInfo, IEnumerable<IInputInfo>
	{
		new T Value { get; set; }

		bool TryGetValue([CanBeNull] ITypeDescriptorContext context, out T result);
		bool TrySetValue([CanBeNull] ITypeDescriptorContext context, [CanBeNull] T value);
		bool TrySetValue([CanBeNull] ITypeDescriptorContext context, [CanBeNull] T value, [CanBeNull] T defaultValue);
	}
}
