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
  /// <typeparam name="TIn8">The type of the source data for the single-instance source.</typeparam>
  /// <typeparam name="TOut">The type of the resultant transformation.</typeparam>
  public abstract class FlexibleTransformerWithProviderBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> : FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>, IExtendedItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>
  {
    /// <summary>
    /// Gets the extensible store which owns this extension.
    /// </summary>
    /// <value>
    /// The extensible store which owns this extension.
    /// </value>
    protected IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> Owner { get; private set; }

    /// <summary>
    /// Only one owner is kept, so this instance can sit in a single store at a time; an owned
    /// instance must be detached before joining any other store.
    /// </summary>
    void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>>.Attach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // Repeating Attach throws even for the same store that already owns this instance, so
      // callers must track whether it is attached.
      if (Owner != null)
      {
        throw new InvalidOperationException("Extension already attached");
      }

      Owner = owner;
    }

    void IExtension<IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>>.Detach(IExtensibleStore<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // With interface operands, != compares references, so only the very store instance passed to
      // Attach may detach; calling Detach while unattached also fails here.
      if (Owner != owner)
      {
        throw new InvalidOperationException("Extension not attached to owner");
      }

      // Resetting the owner to null allows a later Attach to succeed.
      Owner = null;
    }

    bool IItemProvider.TryGetItem(out object result)
    {
      IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> value;
      // A failed creation always leaves the object result null; a creator that reports success but
      // yields null is also reported as false here.
      result = this.TryCreateTransformer(out value)
        ? value
        : null;
      return result != null;
    }

    bool IItemProvider<IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>.TryGetItem(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result)
    {
      // The creator's boolean is returned as is, so a true result is not checked for null on this
      // typed path, unlike the untyped overload.
      return TryCreateTransformer(out result);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FlexibleTransformerWithProviderBase{TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut}"/> class.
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
    protected virtual bool TryCreateTransformer(out IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result)
    {
      // GetType gives the runtime subclass, so each request builds a fresh instance of the derived
      // converter, not of this abstract base; override to configure or validate the new instance.
      return GetType().TryCreateInstance(out result);
    }
  }
}
