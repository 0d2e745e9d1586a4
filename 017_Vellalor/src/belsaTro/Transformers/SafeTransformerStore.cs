using System;
using Vellalor.belsaTro.Utilities.Extensibility.Stores;
using Vellalor.belsaTro.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Allows setting and retrieving an object transformer for a specified input and output type
  /// on a per-context basis.
  /// </summary>
  /// <typeparam name="TIn">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public class SafeTransformerStore<TIn, TOut> : ItemStore<ISafeTransformer<TIn, TOut>> {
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
    public static readonly SafeTransformerStore<TIn,TOut> Default = new SafeTransformerStore<TIn,TOut>();

    #endregion
  }
}
