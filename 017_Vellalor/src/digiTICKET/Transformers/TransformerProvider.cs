using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Base class for transformer providers
    /// </summary>
    /// <typeparam name="TIn1">The type of the input value.</typeparam>
    /// <typeparam name="TOut">The type of the return value.</typeparam>
    public abstract class TransformerProvider<TIn1, TIn2, TIn3, TOut> : ItemProvider<ITransformer<TIn1, TIn2, TIn3, TOut>>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformerProvider&lt;TIn1, TIn2, TIn3, TOut&gt;"/> class.
        /// </summary>
        protected TransformerProvider() : base() { }

        #endregion

        #region Protected methods

        /// <summary>
        /// Determines whether the item provided is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this is valid; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsValid
        {
            // Every provided transformer is reported as valid, with no check on the item itself.
            get { return true; }
        }

        protected override bool IsReusable
        {
            get
            {
                // Returning false marks provided transformers as not reusable, so each one is
                // meant to serve a single use rather than be shared; derived providers that cache
                // instances must override this.
                return false;
            }
        }

        #endregion
    }
}
