/*
 * Tracks one address component inside an ObjectContext: its raw values, a display Value, its
 * warnings and its place among sibling contexts. Setting RawValues derives Value through the
 * subclass's GetValue, and setting IsDecoded to true then replaces Value with the decoder's
 * NormalizeValues result. RawValues must be assigned before decoding, because both setters refuse
 * changes once IsDecoded is true. Validity checks are forwarded to the decoder, and sibling
 * lookups and moves are forwarded to the parent context.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

// ReSharper disable StaticFieldInGenericType

namespace Vellalor.digiTICKET.Decoding.Address
{
  internal abstract class ComponentContext<TComponent> where TComponent : struct
  {
    #region Fields

    /// <summary>
    /// Appended to by AddWarning and handed out as the same list through Warnings.
    /// </summary>
    private List<string> _Warnings;
    private string[] _RawValues;
    private bool _IsDecoded;

    #endregion

    #region Constructors (Protected)

    protected ComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder)
    {
      _Warnings = new List<string>();
      ParentContext = parentContext;
      Component = component;
      Decoder = decoder;
      // Defaults to Int32.MaxValue until a caller sets MaxValueLength.
      MaxValueLength = Int32.MaxValue;
    }

    protected ComponentContext(ObjectContext<TComponent> parentContext, TComponent component, ComponentContextDecoder<TComponent> decoder, bool isRequired)
      : this(parentContext, component, decoder)
    {
      IsRequired = isRequired;
    }

    #endregion

    #region Methods (Public)

    public override string ToString()
    {
      // Empty when Value is null or empty; otherwise Value, prefixed with "*" if any warning was
      // recorded, e.g. "*APT".
      return !string.IsNullOrEmpty(Value) ? (_Warnings.Count > 0 ? "*" : string.Empty) + Value : string.Empty;
    }

    public bool TryGetSibling(TComponent component, out ComponentContext<TComponent> result)
    {
      return ParentContext.TryGetContext(component, out result);
    }

    public string GetSiblingValueOrDefault(TComponent component)
    {
      ComponentContext<TComponent> sibling;
      // Null when the parent holds no context for that component.
      return ParentContext.TryGetContext(component, out sibling) ? sibling.Value : null;
    }

    protected abstract string GetValue(string[] rawValues);

    #endregion

    #region Methods (Internal)

    public bool GetIsValid(string[] values, int startIndex, int length)
    {
      // A zero-length span counts as valid only for an optional component; any other span is
      // judged by the decoder.
      return length == 0 ? !IsRequired : Decoder.IsValid(this, values, startIndex, length);
    }

    public bool GetIsForceValid(string[] values, int startIndex, int length)
    {
      return length == 0 ? !IsRequired : Decoder.IsForceValid(this, values, startIndex, length);
    }

    public void AddWarning(string message)
    {
      // Empty messages are refused as well as null ones.
      if (string.IsNullOrEmpty(message))
        throw new ArgumentNullException("message");

      _Warnings.Add(message);
    }

    public void Remove()
    {
      ParentContext.Remove(this);
    }

    public void MoveBefore(TComponent component)
    {
      // Removing first means the target's index is looked up after this context is gone, so the
      // insert lands directly in front of the target.
      Remove();
      int index = ParentContext.IndexOf(ParentContext[component]);
      ParentContext.Insert(index, this);
    }

    #endregion

    #region Properties (Private)

    public bool IsRequired { get; set; }

    protected ObjectContext<TComponent> ParentContext { get; private set; }

    public int MaxValueLength { get; set; }

    public TComponent Component { get; private set; }

    protected ComponentContextDecoder<TComponent> Decoder { get; private set; }
    #endregion

    #region Properties (Public)

    public IEnumerable<string> Warnings
    {
      get
      {
        return _Warnings;
      }
    }

    public virtual string Value { get; protected set; }

    public string [] RawValues
    {
      get
      {
        return _RawValues;
      }

      set
      {
        // Reassigning the same array reference does nothing, even after decoding.
        if (_RawValues != value)
        {
          if (IsDecoded)
            throw new InvalidOperationException("Cannot set RawValues after component has been decoded");

          _RawValues = value;
          // Value is derived at once, so an overriding Value setter such as the multi-valued one
          // also runs here; null raw values give a null Value.
          Value = _RawValues != null ? GetValue(_RawValues) : null;
        }
      }
    }

    public bool IsDecoded
    {
      get
      {
        return _IsDecoded;
      }

      set
      {
        if (_IsDecoded != value)
        {
          // Only the change from false to true is allowed; trying to reset it to false throws.
          if (IsDecoded)
            throw new InvalidOperationException("Cannot set IsDecoded after component has been decoded");

          _IsDecoded = value;
          // Normalization works on the raw values stored at this moment and replaces the Value
          // that GetValue produced.
          Value = Decoder.NormalizeValues(this, _RawValues);
        }
      }
    }

    public ComponentContext<TComponent> Next
    {
      get
      {
        int currentIndex = ParentContext.IndexOf(this);
        // Null when this is the last context in the parent.
        return currentIndex < ParentContext.Count - 1 ? ParentContext[currentIndex + 1] : null;
      }
    }

    public ComponentContext<TComponent> Previous
    {
      get
      {
        int currentIndex = ParentContext.IndexOf(this);
        // Null when this is the first context.
        return currentIndex > 0 ? ParentContext[currentIndex - 1] : null;
      }
    }

    #endregion
  }
}
