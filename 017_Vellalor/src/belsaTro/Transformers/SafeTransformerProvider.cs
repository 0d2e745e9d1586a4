using Vellalor.belsaTro.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Provides access to an implementation of a safe transformer either directly or with service constructor injection.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class SafeTransformerProvider<TIn1, TOut> :
    ItemProvider<ISafeTransformer<TIn1, TOut>> {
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
        // Returning false marks instantiation from the item type as not reusable, in the base
        // provider's terms.
        return false;
      }
    }

    #endregion

    #endregion

    #endregion
  }
}
