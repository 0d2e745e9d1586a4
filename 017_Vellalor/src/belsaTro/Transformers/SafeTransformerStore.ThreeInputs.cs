using System;
using Vellalor.belsaTro.Utilities.Extensibility.Stores;
using Vellalor.belsaTro.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Allows setting and retrieving an object transformer accepting two auxiliary values for a specified input
  /// and output type on a per-context basis.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn2">Type of the auxiliary value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn3">Type of the second auxiliary value which will be input to the transformer to be
  /// transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public class SafeTransformerStore<TIn1, TIn2, TIn3, TOut> :
    ItemStore<ISafeTransformer<TIn1, TIn2, TIn3, TOut>> {
    #region Methods

    #region Optional
    /// <summary>
    /// Instantiate a new <see cref="ItemStore{ItemType}"/> instance.
    /// </summary>
    public SafeTransformerStore() : base() {}
    #endregion

    #endregion

    #region Default Store
    /// <summary>
    /// A static instance of the transformer store to be used by default.
    /// </summary>
    public static readonly SafeTransformerStore<TIn1, TIn2, TIn3, TOut> Default =
      new SafeTransformerStore<TIn1, TIn2, TIn3, TOut>();
    #endregion
  }
}
