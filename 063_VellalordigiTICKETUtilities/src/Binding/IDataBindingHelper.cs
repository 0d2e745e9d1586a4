/*
 * Builds data bindings from a path string. There are three non-generic overloads returning
 * IDataBinding and three generic ones returning a caller-chosen TBinding. Each set adds, in turn,
 * an optional converter and an optional converter parameter, both marked CanBeNull.
 */
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public interface IDataBindingHelper
	{
		IDataBinding GetDataBinding([NotNull] string path);

		IDataBinding GetDataBinding([NotNull] string path, [CanBeNull] IValueConverter converter);

		IDataBinding GetDataBinding(string path, [CanBeNull] IValueConverter converter, [CanBeNull] object converterParameter);

		/// <summary>
		/// TBinding must implement IDataBinding and have a public parameterless constructor, which
		/// the new() constraint requires so the helper can create the instance itself.
		/// </summary>
		TBinding GetDataBinding<TBinding>([NotNull] string path) where TBinding : IDataBinding, new();

		TBinding GetDataBinding<TBinding>([NotNull] string path, [CanBeNull] IValueConverter converter) where TBinding : IDataBinding, new();

		TBinding GetDataBinding<TBinding>([NotNull] string path, [CanBeNull] IValueConverter converter, [CanBeNull] object converterParameter) where TBinding : IDataBinding, new();
	}
}
