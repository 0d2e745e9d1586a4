using System;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Base class from which transformers may derive.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class Transformer<TIn1, TOut> : SelfProvider<ITransformer<TIn1, TOut>>, ITransformer<TIn1, TOut>, ITransformer {
    #region " Properties "

    #region " Public Instance Read/Write "

    #region " Optional "

    /// <summary>
    /// A value indicating whether or not the transformer has been initialized, i.e. is ready for use.
    /// </summary>
    public bool IsInitialized {
      get;
      protected set;
    }

    #endregion

    #endregion

    #endregion

    #region " Methods "

    #region " Public Instance "

    #region  " Abstracts "

#pragma warning disable 1591
    /// <summary>
    /// Object transformation.
    /// </summary>
    /// <param name="value">The value to be transformed.</param>
    /// <returns>The transformed value.</returns>
    public abstract TOut Transform(TIn1 value);
#pragma warning restore 1591

    #endregion

    #region  " Overridables "

    /// <summary>
    /// Initializes the transformer.
    /// </summary>
    public virtual void Initialize() {
      // Derived classes that override this must call the base method, or IsInitialized stays
      // false.
      IsInitialized = true;
    }

    #endregion

    #endregion
    
    #region " Explicit Interface Overrides "

#pragma warning disable 1591
    object ITransformer.Transform(Object value) {
      // The untyped entry point casts the argument, so a wrong type throws InvalidCastException
      // before Transform runs.
      return Transform((TIn1) value);
    }
#pragma warning restore 1591

    #endregion

    #endregion

    #region " Constructors "

    /// <summary>
    /// Protected default constructor.
    /// </summary>
    protected Transformer() {}
    #endregion
  }
}
