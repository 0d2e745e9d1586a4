/*
 * GetItem for the object-keyed provider interfaces turns a failed TryGetItem into an exception, so
 * callers needing a value don't have to test the result.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  /// <summary>
  /// GetItem forms of the object-keyed providers: the item, or InvalidOperationException when the provider has none.
  /// </summary>
  public static class ObjectAssociatedItemProviderExtends
  {
    public static object GetItem([NotNull] this IAssociatedItemProvider source, object value)
    {
      if (source == null) throw new ArgumentNullException("source");
      object result;
      if (!source.TryGetItem(value, out result))
        throw new InvalidOperationException(source.GetType().Name + " provides no item for the value.");
      return result;
    }

    public static TOut GetItem<TOut>([NotNull] this IAssociatedItemProvider<TOut> source, object value)
    {
      if (source == null) throw new ArgumentNullException("source");
      TOut result;
      if (!source.TryGetItem(value, out result))
        throw new InvalidOperationException(source.GetType().Name + " provides no item for the value.");
      return result;
    }
  }
}
