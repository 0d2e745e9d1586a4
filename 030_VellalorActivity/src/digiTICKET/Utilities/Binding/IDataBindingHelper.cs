/*
 * Creates IDataBinding objects from a path string, optionally with a value converter and a
 * converter parameter, which may be null; each of the three argument sets has an untyped form and
 * a generic form.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IDataBindingHelper
    {
        IDataBinding GetDataBinding([NotNull] string path);
        IDataBinding GetDataBinding([NotNull] string path, [CanBeNull] IValueConverter converter);

        IDataBinding GetDataBinding(
            string path, [CanBeNull] IValueConverter converter, [CanBeNull] object converterParameter);

        /// <summary>
        /// The new() constraint lets an implementation construct TBinding through its parameterless
        /// constructor, so the caller chooses the concrete binding class and gets it back typed.
        /// </summary>
        TBinding GetDataBinding<TBinding>([NotNull] string path) where TBinding : IDataBinding, new();
        TBinding GetDataBinding<TBinding>([NotNull] string path, [CanBeNull] IValueConverter converter) where TBinding : IDataBinding, new();

        TBinding GetDataBinding<TBinding>(
            [NotNull] string path, [CanBeNull] IValueConverter converter,
            [CanBeNull] object converterParameter) where TBinding : IDataBinding, new();
    }
}
