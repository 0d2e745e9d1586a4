using System;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  /// <summary>
  /// Gets the item associated with a value; false when there is none.
  /// </summary>
  internal interface IAssociatedItemProvider
  {
    bool TryGetItem(Object value, out Object result);
  }

  internal interface IAssociatedItemProvider<TOut> : IAssociatedItemProvider
  {
    bool TryGetItem(Object value, out TOut result);
  }

  internal interface IAssociatedItemProvider<in TIn, TOut> : IAssociatedItemProvider<TOut>
  {
    bool TryGetItem(TIn value, out TOut result);
  }

  internal interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, TOut>
  {
    bool TryGetItem(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result);
  }
}
