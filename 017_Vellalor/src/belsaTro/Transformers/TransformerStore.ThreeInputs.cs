using System;
using Vellalor.belsaTro.Utilities.Extensibility.Stores;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Allows setting and retrieving an <see cref="ITransformer{TIn1,TIn2,TIn3,TOut}"/> accepting two auxiliary values
  /// for a specified input type and output type.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn2">Type of the auxiliary value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn3">Type of the second auxiliary value which will be input to the transformer to be
  /// transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public class TransformerStore<TIn1, TIn2, TIn3, TOut> :
    ItemStore<ITransformer<TIn1, TIn2, TIn3, TOut>> {
    #region Methods

    #region Optional
    /// <summary>
    /// Instantiate a new <see cref="TransformerStore{TIn1,TIn2,TIn3,TOut}"/> instance.
    /// </summary>
    public TransformerStore() : base() {}
    #endregion

    #endregion

    #region Default Store
    /// <summary>
    /// A static instance of the transformer store to be used by default.
    /// </summary>
    public static readonly TransformerStore<TIn1, TIn2, TIn3, TOut> Default = new TransformerStore<TIn1, TIn2, TIn3, TOut>();
    #endregion
  }
}
