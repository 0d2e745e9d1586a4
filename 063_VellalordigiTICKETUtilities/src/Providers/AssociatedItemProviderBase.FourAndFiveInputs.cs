/*
 * Extends the three-input provider base to four and five typed inputs, one class for each count.
 * In each class, the lower-count TryGetValue is sealed and forwards with default for the extra
 * input. Calls with fewer inputs therefore reach the highest-count abstract TryGetValue that
 * subclasses implement. The object[] form parses each input in order and then calls that same
 * method.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TInput3, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TOut>
  {
    public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result)
    {
      return TryGetValue(value1, value2, value3, value4, out result);
    }

    protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result);

    protected virtual bool Input4AllowNull { get { return false; } }

    /// <summary>
    /// Sealed so subclasses implement only the four-input form. A three-input call arrives here
    /// with default(TInput4).
    /// </summary>
    protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result)
    {
      return TryGetValue(value1, value2, value3, default(TInput4), out result);
    }

    protected override bool TryGetValue(object[] value, out TOut result)
    {
      var succeeded = false;
      result = default(TOut);
      if (value != null)
      {
        var index = 0;
        TInput1 parsedInput1;
        TInput2 parsedInput2;
        TInput3 parsedInput3;
        TInput4 parsedInput4;
        // The && chain stops at the first input that TryGetInput rejects. index must equal
        // value.Length afterwards, so leftover array elements make the call fail. A null array
        // gives false with default result.
        if (TryGetInput(value, ref index, Input1AllowNull, out parsedInput1) && TryGetInput(value, ref index, Input2AllowNull, out parsedInput2) && TryGetInput(value, ref index, Input3AllowNull, out parsedInput3) && TryGetInput(value, ref index, Input4AllowNull, out parsedInput4) && index == value.Length && TryGetValue(parsedInput1, parsedInput2, parsedInput3, parsedInput4, out result))
          succeeded = true;
      }
      return succeeded;
    }
  }

  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TInput3, TInput4, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>
  {
    public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out TOut result)
    {
      return TryGetValue(value1, value2, value3, value4, value5, out result);
    }

    protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out TOut result);

    protected virtual bool Input5AllowNull { get { return false; } }

    protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out TOut result)
    {
      // Sealed in the same way: four-input calls reach the five-input form with default(TInput5).
      return TryGetValue(value1, value2, value3, value4, default(TInput5), out result);
    }

    protected override bool TryGetValue(object[] value, out TOut result)
    {
      var succeeded = false;
      result = default(TOut);
      if (value != null)
      {
        var index = 0;
        TInput1 parsedInput1;
        TInput2 parsedInput2;
        TInput3 parsedInput3;
        TInput4 parsedInput4;
        TInput5 parsedInput5;
        // Same parse order as the four-input form, with Input5AllowNull checked last before the
        // array must be used up.
        if (TryGetInput(value, ref index, Input1AllowNull, out parsedInput1) && TryGetInput(value, ref index, Input2AllowNull, out parsedInput2) && TryGetInput(value, ref index, Input3AllowNull, out parsedInput3) && TryGetInput(value, ref index, Input4AllowNull, out parsedInput4) && TryGetInput(value, ref index, Input5AllowNull, out parsedInput5) && index == value.Length && TryGetValue(parsedInput1, parsedInput2, parsedInput3, parsedInput4, parsedInput5, out result))
          succeeded = true;
      }
      return succeeded;
    }
  }
}
