/*
 * Lets several visible input elements bound to the same data element each edit one part of a
 * single value. When a value is shown, each element gets only its own portion through
 * GetCurrentPartValue. When text is read back, the single text is set aside and the whole value is
 * rebuilt from the current text of every sibling part through GetCombineValue. Siblings are found
 * lazily on the page of the element that owns the converter, and the result is then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
  public abstract class ManyToOneTypeConverterBase<TEnum, TValue> : VisibleTypeConverterBase<TValue>, IManyToOnePart<TEnum> where TEnum : struct, IComparable
  {
    #region Fields

    private WeakValue<IManyToOnePart<TEnum>>[] _Parts;

    #endregion

    #region Construction

    protected ManyToOneTypeConverterBase([NotNull] IInputElement context, TEnum part) : base(context)
    {
      Part = part;
    }

    protected ManyToOneTypeConverterBase([NotNull] IInputElement context, string format, TEnum part) : this(context, part)
    {
      Format = format;
    }

    #endregion

    #region IManyToOnePart<TEnum>

    public string Format { get; private set; }

    public TEnum Part { get; private set; }

    public string Value { get { return CurrentTextValue; } }

    protected abstract TValue GetCombineValue([NotNull] IEnumerable<IManyToOnePart<TEnum>> parts);

    protected virtual IEnumerable<IManyToOnePart<TEnum>> GetPartsFromContext([NotNull] IInputElement context)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      var dataElement = context.DataElement;
      // Selects visible descendants of the page that share this element's DataElement and whose
      // converter implements IManyToOnePart for the same TEnum; the calling converter is among
      // them if its own element is one of those descendants.
      return context.Page.GetDescendants().Where(x => x.IsVisible && x.DataElement == dataElement && x.TypeConverter != null).Select(x => x.TypeConverter).OfType<IManyToOnePart<TEnum>>();
    }

    protected abstract string GetCurrentPartValue(TValue value);

    #endregion

    #region Properties

    protected IEnumerable<IManyToOnePart<TEnum>> Parts
    {
      get
      {
        EnsureParts();
        return _Parts.Select(x => x.Value);
      }
    }

    #endregion

    #region Utility

    private void EnsureParts()
    {
      // Discovery runs only once, so elements added to the page or made visible afterwards are not
      // picked up by this converter.
      if (_Parts == null)
        _Parts = GetPartsFromContext(Context).Select(x => new WeakValue<IManyToOnePart<TEnum>>(x)).ToArray();
    }

    #endregion

    #region Overrides of VisibleTypeConverterBase<TValue>

    protected override bool TryConvertVisibleFrom(ITypeDescriptorContext context, CultureInfo culture, TValue value, out string result)
    {
      result = GetCurrentPartValue(value);
      return true;
    }

    /// <summary>
    /// The value argument appears only in the debug line; the result comes from every part's Value,
    /// which is that part's CurrentTextValue.
    /// </summary>
    protected override bool TryConvertVisibleTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TValue result)
    {
      result = GetCombineValue(Parts);
      DebugX.WriteLine("{0}.{1}.TryConvertVisibleTo({2}) = {3}", GetType().FriendlyName(), Context.Name, value, result);
      return true;
    }

    #endregion
  }

  public abstract class ManyStringsToOneConverter : ManyToOneTypeConverterBase<IndexPart, string>
  {
    #region Construction

    /// <summary>
    /// The int is cast straight to IndexPart, so it is the slot this part fills in the array given
    /// to the string-array GetCombineValue.
    /// </summary>
    protected ManyStringsToOneConverter([NotNull] IInputElement context, int itemIndex) : this(context, (IndexPart)itemIndex)
    {}

    protected ManyStringsToOneConverter([NotNull] IInputElement context, IndexPart part) : base(context, part)
    {}

    protected ManyStringsToOneConverter([NotNull] IInputElement context, string format, IndexPart part) : base(context, format, part)
    {}

    #endregion

    #region Overrides of ManyToOneTypeConverterBase<IndexPart,string>

    /// <summary>
    /// Each part's text is placed at its index, with nulls padding the list as needed; for parts
    /// 2="b" then 0="a", the list becomes [null,null,"b"] and then ["a",null,"b"]. Gaps stay null,
    /// a later part with the same index overwrites an earlier one, and a negative index throws on
    /// the assignment.
    /// </summary>
    protected override string GetCombineValue(IEnumerable<IManyToOnePart<IndexPart>> parts)
    {
      // create a collection and prefill it with nulls so we can insert values at specified indeces
      var values = new List<string>();
      foreach (var part in parts)
      {
        var partIndex = (int)part.Part;
        while (values.Count <= partIndex)
          values.Add(null);
        values[partIndex] = part.Value;
      }

      return GetCombineValue(values.ToArray());
    }

    #endregion

    #region Properties

    protected int PartIndex { get { return (int)Part; } }

    #endregion

    #region Utility

    protected abstract string GetCombineValue(string[] values);

    #endregion
  }
}
