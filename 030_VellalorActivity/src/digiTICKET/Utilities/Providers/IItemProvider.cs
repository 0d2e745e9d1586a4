/*
 * Supplies one item without input; the generic form adds a typed TryGetItem overload beside the
 * object one.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    public interface IItemProvider
    {
        bool TryGetItem(out object result);
    }

    public interface IItemProvider<TItem> : IItemProvider
    {
        new bool TryGetItem(out TItem result);
    }
}
