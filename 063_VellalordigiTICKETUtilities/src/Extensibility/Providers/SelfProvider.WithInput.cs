using System;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>Allows association between an <see cref="IExtendedItemProvider{TIn,TOut}"/> and it's own value.</summary>
    /// <typeparam name="TInput">The type of input to invert.</typeparam>
    /// <typeparam name="TItem">The type of item which is the result of the operation.</typeparam>
    public abstract class SelfProvider<TInput, TItem> : ExtendedItemProvider<TInput, TItem> where TItem : class
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="SelfProvider{TInput,TItem}"/> class.</summary>
        protected SelfProvider()
        {
            // This check runs in the base constructor, before the derived constructor body, so it
            // can test only the runtime type, not any state.
            if (this is TItem) return;

            // A derived type that is not itself a TItem fails at construction rather than later at
            // lookup.
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not assignable to '{1}'", GetType().FriendlyName(), typeof (TItem).FriendlyName()));
        }

        #endregion
    }
}
