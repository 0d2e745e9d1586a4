using System;
using Vellalor.belsaTro.Utilities.Extensibility.Stores;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Allows setting and retrieving an <see cref="ITransformer{TIn1,TOut}"/> for a specified input type
  /// and output type.
  /// </summary>
  /// <typeparam name="TIn">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public class TransformerStore<TIn, TOut> : ItemStore<ITransformer<TIn, TOut>> {
    #region Methods

    #region Optional

    /// <summary>
    /// Instantiate a new <see cref="TransformerStore{TIn,TOut}"/> instance.
    /// </summary>
    public TransformerStore() : base() {}

    #endregion

    #endregion

    #region Default Store

    /// <summary>
    /// A static instance of the transformer store to be used by default.
    /// </summary>
    public static readonly TransformerStore<TIn,TOut> Default = new TransformerStore<TIn,TOut>();

    #endregion
  }
}
