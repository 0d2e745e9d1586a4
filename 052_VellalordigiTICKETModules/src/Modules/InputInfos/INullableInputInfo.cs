/*
 * Input info for a nullable struct that adds overloads reading and writing the underlying T
 * directly, alongside the inherited Nullable<T> ones.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	public interface INullableInputInfo<T> : IInputInfo<Nullable<T>>
		where T : struct
	{
		bool TryGetValue([CanBeNull] ITypeDescriptorContext context, out T result);
		bool TrySetValue([CanBeNull] ITypeDescriptorContext context, T value);
	}
}
