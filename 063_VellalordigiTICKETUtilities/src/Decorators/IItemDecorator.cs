/*
 * Applies a value to an item, in three interfaces that narrow first the item type and then the
 * value type, both contravariant. Every argument is marked not null.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Decorators
{
  public interface IItemDecorator
  {
    void DecorateItem([NotNull] object value, [NotNull] object item);
  }

  public interface IItemDecorator<in TItem> : IItemDecorator
  {
    void DecorateItem([NotNull] object value, [NotNull] TItem item);
  }

  public interface IItemDecorator<in TData, in TItem> : IItemDecorator<TItem>
  {
    void DecorateItem([NotNull] TData value, [NotNull] TItem item);
  }
}
