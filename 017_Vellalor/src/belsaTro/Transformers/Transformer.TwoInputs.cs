using System;
using Vellalor.digiTICKET.Transformers;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// Base class from which transformers may derive.
  /// </summary>
  /// <typeparam name="TIn1">Type of the value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TIn2">Type of the auxiliary value which will be input to the transformer to be transformed.</typeparam>
  /// <typeparam name="TOut">Type of the value which will be output from the transformer after the transformation.</typeparam>
  public abstract class Transformer<TIn1, TIn2, TOut> :
    ITransformer<TIn1, TIn2, TOut> {
    #region Properties
    #region Public Instance Read/Write
    #region Optional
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

    #region Methods
    #region  Abstracts
#pragma warning disable 1591
    /// <summary>
    /// Object transformation.
    /// </summary>
    /// <param name="value1">The value to be transformed.</param>
    /// <param name="value2">The auxiliary value to be used in the transformation.</param>
    /// <returns>The transformed value.</returns>
    public abstract TOut Transform(TIn1 value1, TIn2 value2);
#pragma warning restore 1591
    #endregion

    #region  Overridables
    /// <summary>
    /// Initializes the transformer.
    /// </summary>
    public virtual void Initialize() {
      // Overrides must call the base method for IsInitialized to become true.
      IsInitialized = true;
    }
    #endregion
    
    #region  Explicit Interface Overrides
#pragma warning disable 1591
    /// <summary>
    /// The untyped call expects an object array of at least two items, first the value and then the
    /// auxiliary value.
    /// </summary>
    public Object Transform(Object value) {
      Object[] values = ((Object[]) value);
      return Transform((TIn1) values[0], (TIn2) values[1]);
    }
#pragma warning restore 1591
    #endregion
    #endregion

    #region Constructors
    /// <summary>
    /// Protected default constructor.
    /// </summary>
    protected Transformer() {}
    #endregion
  }
}
