using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Transformers
{
  /// <summary>
  /// Provides an encapsulation of implementation to transform a specific type of source data into another through a series of steps using data from four sources, 3 of which are multiple-instance for each individual instance of the primary source.
  /// </summary>
  /// <typeparam name="TIn1">The type of the source data  for the first multiple-instance source.</typeparam>
  /// <typeparam name="TIn2">The type of the source data for the second multiple-instance source.</typeparam>
  /// <typeparam name="TIn3">The type of the source data for the third multiple-instance source.</typeparam>
  /// <typeparam name="TIn4">The type of the source data for the single-instance source.</typeparam>
  /// <typeparam name="TIn5">The type of the source data for the single-instance source.</typeparam>
  /// <typeparam name="TIn6">The type of the source data for the single-instance source.</typeparam>
  /// <typeparam name="TIn7">The type of the source data for the single-instance source.</typeparam>
  /// <typeparam name="TOut">The type of the resultant transformation.</typeparam>
  public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>
  {
    /// <summary>
    /// Gets the extensible store which owns this extension.
    /// </summary>
    /// <value>
    /// The extensible store which owns this extension.
    /// </value>
    protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> Owner { get; private set; }

    /// <summary>
    /// Attaching is allowed only while no owner is set, so an instance belongs to at most one store
    /// at a time and must be detached before it can join another.
    /// </summary>
    void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // A second Attach throws even when it names the same store, rather than being ignored.
      if (Owner != null)
      {
        throw new InvalidOperationException("Extension already attached");
      }

      Owner = owner;
    }

    void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // Interface operands compare by reference, so only the exact store instance that was
      // attached can detach; detaching while unattached also throws here.
      if (Owner != owner)
      {
        throw new InvalidOperationException("Extension not attached to owner");
      }

      // Clearing the owner lets the instance be attached again later.
      Owner = null;
    }

    bool IItemProvider.TryGetItem(out object result)
    {
      IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> value;
      // The object result can never be a non-null value alongside a false return; a creation
      // reported as successful that still yields null also comes back false.
      result = this.TryCreateTransformer(out value)
        ? value
        : null;
      return result != null;
    }

    /// <summary>
    /// The typed overload passes the creator's boolean through unchanged, so callers should not
    /// assume a true return implies a non-null result.
    /// </summary>
    bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result)
    {
      return TryCreateTransformer(out result);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FlexibleTransformerWithProviderBase{TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut}"/> class.
    /// </summary>
    protected FlexibleTransformerWithProviderBase()
    {
    }

    /// <summary>
    /// Attempts to create, configure and validate a transformer.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <returns>
    /// True if the transformer was successfully created, configured and validated, false otherwise.
    /// </returns>
    protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result)
    {
      // GetType returns the concrete subclass, so the request is for a fresh instance of the
      // derived converter rather than of this abstract base; subclasses override this to add
      // configuration or validation.
      return GetType().TryCreateInstance(out result);
    }
  }
}
