/*
 * Throwing GetItem forms of the typed provider interfaces, one for each input count from one to
 * five. Each checks source for null through Source, calls TryGetItem, and throws the exception
 * built by Unable when TryGetItem returns false. The returned item comes from TryGetItem
 * unchanged.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  /// <summary>
  /// GetItem forms of the associated providers: the item, or InvalidOperationException when the provider has none.
  /// </summary>
  public static class AssociatedItemProviderExtends
  {
    public static TOut GetItem<TInput, TOut>([NotNull] this IAssociatedItemProvider<TInput, TOut> source, TInput value)
    {
      TOut result;
      // The null check runs before TryGetItem, so a null source gives ArgumentNullException rather
      // than NullReferenceException.
      if (!Source(source).TryGetItem(value, out result))
        throw Unable(source);
      return result;
    }

    public static TOut GetItem<TInput1, TInput2, TOut>([NotNull] this IAssociatedItemProvider<TInput1, TInput2, TOut> source, TInput1 value1, TInput2 value2)
    {
      TOut result;
      if (!Source(source).TryGetItem(value1, value2, out result))
        throw Unable(source);
      return result;
    }

    public static TOut GetItem<TInput1, TInput2, TInput3, TOut>([NotNull] this IAssociatedItemProvider<TInput1, TInput2, TInput3, TOut> source, TInput1 value1, TInput2 value2, TInput3 value3)
    {
      TOut result;
      if (!Source(source).TryGetItem(value1, value2, value3, out result))
        throw Unable(source);
      return result;
    }

    public static TOut GetItem<TInput1, TInput2, TInput3, TInput4, TOut>([NotNull] this IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TOut> source, TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4)
    {
      TOut result;
      if (!Source(source).TryGetItem(value1, value2, value3, value4, out result))
        throw Unable(source);
      return result;
    }

    public static TOut GetItem<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>([NotNull] this IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut> source, TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5)
    {
      TOut result;
      if (!Source(source).TryGetItem(value1, value2, value3, value4, value5, out result))
        throw Unable(source);
      return result;
    }

    /// <summary>
    /// Generic so each caller gets its own interface type back and can call TryGetItem with no
    /// cast.
    /// </summary>
    private static T Source<T>(T source) where T : class
    {
      if (source == null)
        throw new ArgumentNullException("source");
      return source;
    }

    private static InvalidOperationException Unable(object source)
    {
      // Only called after Source has passed, so GetType on source is not null.
      return new InvalidOperationException(string.Format("Unable to get item from '{0}'", source.GetType().Name));
    }
  }
}
