using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
  /// <summary>
  /// Provides a base class defining an associated item provider.
  /// </summary>
  [PublicAPI]
  public abstract class AssociatedItemProviderBase : IAssociatedItemProvider
  {
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    public bool TryGetItem(object value, out object result)
    {
      // Entry point for untyped callers. Each generic level seals the typed override below it, so
      // a concrete provider implements only the most specific abstract TryGetValue.
      return TryGetValue(value, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected abstract bool TryGetValue(object value, out object result);
  }

  /// <summary>
  /// Provides a base class defining an associated item provider.
  /// </summary>
  /// <typeparam name="TOut">The type of the out.</typeparam>
  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TOut> : AssociatedItemProviderBase, IAssociatedItemProvider<TOut>
  {
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    public bool TryGetItem(object value, out TOut result)
    {
      return TryGetValue(value, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected abstract bool TryGetValue(object value, out TOut result);

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected sealed override bool TryGetValue(object value, out object result)
    {
      TOut typedResult;
      if (TryGetValue(value, out typedResult))
      {
        result = typedResult;
        return true;
      }
      // On failure a value-type TOut comes back boxed as its default, for example 0 for int, not
      // null.
      result = default(TOut);
      return false;
    }
  }

  /// <summary>
  /// Provides a base class defining an associated item provider.
  /// </summary>
  /// <typeparam name="TInput">The type of the in1.</typeparam>
  /// <typeparam name="TOut">The type of the out.</typeparam>
  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TInput, TOut> : AssociatedItemProviderBase<TOut>, IAssociatedItemProvider<TInput, TOut>
  {
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    public bool TryGetItem(TInput value, out TOut result)
    {
      // Typed callers bypass the object[] path, so no AllowNull flag is applied here.
      return TryGetValue(value, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected abstract bool TryGetValue(TInput value, out TOut result);

    /// <summary>
    /// A value indicating whether a null value is allowed an was passed in <see cref="TryGetValue(TInput,out TOut)"/>.
    /// </summary>
    protected virtual bool Input1AllowNull { get { return false; } }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected sealed override bool TryGetValue(object value, out TOut result)
    {
      // Anything that is not an object[] becomes a one-element list. So null arrives as { null }
      // and succeeds only when Input1AllowNull is true. By array covariance a string[] is taken as
      // the list itself, not as one input.
      var typedValue = value as object[] ?? new[] { value };
      return TryGetValue(typedValue, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected virtual bool TryGetValue(object[] value, out TOut result)
    {
      var succeeded = false;
      result = default(TOut);
      // A null list fails outright, regardless of the AllowNull flags.
      if (value != null)
      {
        var index = 0;
        TInput parsedInput1;
        // The index check rejects surplus elements: { a, b } against a single input fails even if
        // a parses.
        if (TryGetInput(value, ref index, Input1AllowNull, out parsedInput1) && index == value.Length && TryGetValue(parsedInput1, out result))
          succeeded = true;
      }
      return succeeded;
    }

    /// <summary>
    /// Tries to get the input of the specified value and index.
    /// </summary>
    /// <typeparam name="T">The type of the input object.</typeparam>
    /// <param name="values">The input values.</param>
    /// <param name="index">The index to get the input from.</param>
    /// <param name="allowNull">A value indicating whether a null value is allowed.</param>
    /// <param name="result">The parsed input value.</param>
    protected static bool TryGetInput<T>(object[] values, ref int index, bool allowNull, out T result)
    {
      // Rules for the element at index. Past the end, it succeeds with default only when
      // allowNull, and index is left alone. A null element is consumed only when allowNull. An
      // element of type T is consumed. An element of another type fails; with allowNull it is left
      // in place for the next input and this input gets default.
      var succeeded = false;
      result = default(T);
      if (values != null)
      {
        if (values.Length <= index)
        {
          if (allowNull)
            succeeded = true;
        }
        else
        {
          var value = values[index];
          if (value == null)
          {
            if (allowNull)
            {
              index++;
              succeeded = true;
            }
          }
          else if (value is T)
          {
            result = (T)value;
            index++;
            succeeded = true;
          }
          else
          {
            // Example: inputs (string, int), Input1AllowNull true, values { 5 }. Input 1 becomes
            // null without consuming, input 2 takes 5, and index 1 equals the length, so parsing
            // succeeds.
            if (allowNull) succeeded = true;
          }
        }
      }
      return succeeded;
    }
  }

  /// <summary>
  /// Provides a base class defining an associated item provider.
  /// </summary>
  /// <typeparam name="TInput1">The type of the in1.</typeparam>
  /// <typeparam name="TInput2">The type of the in2.</typeparam>
  /// <typeparam name="TOut">The type of the out.</typeparam>
  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TInput1, TInput2, TOut> : AssociatedItemProviderBase<TInput1, TOut>, IAssociatedItemProvider<TInput1, TInput2, TOut>
  {
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value1">The value1 to use for determining the possible value to provide.</param>
    /// <param name="value2">The value2 to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    public bool TryGetItem(TInput1 value1, TInput2 value2, out TOut result)
    {
      return TryGetValue(value1, value2, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value1">The value1 to use for determining the possible value to provide.</param>
    /// <param name="value2">The value2 to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, out TOut result);

    /// <summary>
    /// A value indicating whether a null value is allowed an was passed in <see cref="TryGetValue(TInput1,TInput2,out TOut)"/>.
    /// </summary>
    protected virtual bool Input2AllowNull { get { return false; } }
    
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected sealed override bool TryGetValue(TInput1 value, out TOut result)
    {
      // The one-input overload forwards default(TInput2). Input2AllowNull is consulted only on the
      // object[] path.
      return TryGetValue(value, default(TInput2), out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected override bool TryGetValue(object[] value, out TOut result)
    {
      var succeeded = false;
      result = default(TOut);
      if (value != null)
      {
        var index = 0;
        TInput1 parsedInput1;
        TInput2 parsedInput2;
        // Inputs are parsed strictly in order, each from the index left by the previous one. An
        // input skipped under its AllowNull flag leaves its element for the next input.
        if (TryGetInput(value, ref index, Input1AllowNull, out parsedInput1) && TryGetInput(value, ref index, Input2AllowNull, out parsedInput2) && index == value.Length && TryGetValue(parsedInput1, parsedInput2, out result))
          succeeded = true;
      }
      return succeeded;
    }
  }

  /// <summary>
  /// Provides a base class defining an associated item provider.
  /// </summary>
  /// <typeparam name="TInput1">The type of the in 1.</typeparam>
  /// <typeparam name="TInput2">The type of the in 2.</typeparam>
  /// <typeparam name="TInput3">The type of the in 3.</typeparam>
  /// <typeparam name="TOut">The type of the out.</typeparam>
  [PublicAPI]
  public abstract class AssociatedItemProviderBase<TInput1, TInput2, TInput3, TOut> : AssociatedItemProviderBase<TInput1, TInput2, TOut>, IAssociatedItemProvider<TInput1, TInput2, TInput3, TOut>
  {
    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value1">The value1 to use for determining the possible value to provide.</param>
    /// <param name="value2">The value2 to use for determining the possible value to provide.</param>
    /// <param name="value3">The value3 to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    public bool TryGetItem(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result)
    {
      return TryGetValue(value1, value2, value3, out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value1">The value1 to use for determining the possible value to provide.</param>
    /// <param name="value2">The value2 to use for determining the possible value to provide.</param>
    /// <param name="value3">The value3 to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected abstract bool TryGetValue(TInput1 value1, TInput2 value2, TInput3 value3, out TOut result);

    /// <summary>
    /// A value indicating whether a null value is allowed an was passed in <see cref="TryGetValue(TInput1,TInput2,TInput3,out TOut)"/>.
    /// </summary>
    protected virtual bool Input3AllowNull { get { return false; } }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value1">The value1 to use for determining the possible value to provide.</param>
    /// <param name="value2">The value2 to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
    protected sealed override bool TryGetValue(TInput1 value1, TInput2 value2, out TOut result)
    {
      // Forwards default(TInput3); Input3AllowNull is likewise consulted only on the object[]
      // path.
      return TryGetValue(value1, value2, default(TInput3), out result);
    }

    /// <summary>
    /// Determines whether this instance can provide an associated item based on the specified value,
    /// and if it can, outputs the associated value.
    /// </summary>
    /// <param name="value">The value to use for determining the possible value to provide.</param>
    /// <param name="result">The provided value.</param>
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
        // This override replaces the two-input one entirely. The same order and surplus check
        // apply across three inputs.
        if (TryGetInput(value, ref index, Input1AllowNull, out parsedInput1) && TryGetInput(value, ref index, Input2AllowNull, out parsedInput2) && TryGetInput(value, ref index, Input3AllowNull, out parsedInput3) && index == value.Length && TryGetValue(parsedInput1, parsedInput2, parsedInput3, out result))
          succeeded = true;
      }
      return succeeded;
    }
  }
}
