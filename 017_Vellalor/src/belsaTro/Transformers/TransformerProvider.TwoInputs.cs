using System;
using Vellalor.belsaTro.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Provides access to an implementation of a transformer either directly or with service constructor injection.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn2">Type of the auxiliary value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class TransformerProvider<TIn1, TIn2, TOut> :
    ItemProvider<ITransformer<TIn1, TIn2, TOut>> {
    #region " Methods "

    #region " Overriden "

    #region " Overridables "

    /// <summary>
    /// The provider is always valid.
    /// </summary>
    protected override bool IsValid {
      get {
        // Validity does not depend on any state of the provider.
        return true;
      }
    }

    /// <summary>
    /// Returns whether or not instantiating an item object from the item type is destructive or not.
    /// </summary>
    protected override bool IsReusable {
      get {
        // Instantiation from the item type is marked as not reusable for the base provider.
        return false;
      }
    }

    #endregion

    #endregion

    #endregion
  }
}
