using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Xml
{
  /// <summary>
  /// State management for lazy conversion between types. The intended use is to inherit this type 
  /// and implement the abstract methods to perform the conversion work.
  /// </summary>
  /// <typeparam name="TValue1">Type to convert from or to.</typeparam>
  /// <typeparam name="TValue2">Type to convert to or from.</typeparam>
  public abstract class LazyConversionBase<TValue1, TValue2> : ILazyConversion<TValue1, TValue2>
  {
    #region Constants...

    /// <summary>
    /// The one-value constructors keep the other value until a conversion asks for it. They default
    /// to dropping the source once the conversion has been done.
    /// </summary>
    const bool DEFAULT_RESET_VALUE = true;  // default for property ResetOtherValueOnConvert

    /// <summary>
    /// Bit flags saying which value currently holds data. Both bits may be set at once.
    /// </summary>
    const int OWNER_NONE = 0x0;  //   0
    const int OWNER_1 = 0x1;     //   1
    const int OWNER_2 = 0x2;     //  10

    #endregion

    #region Private & protected fields...

    int _Owner;

    #endregion

    #region Programming interface...

    // What happens to the other value when setting this one (default is true)...
    bool _ResetOtherValueOnConvert;
    public bool ResetOtherValueOnConvert
    {
      get { return _ResetOtherValueOnConvert; }
      private set { _ResetOtherValueOnConvert = value; }
    }

    protected abstract void SetValue2FromValue1();
    protected abstract void SetValue1FromValue2();

    protected abstract void SetValue1(ref TValue1 value);
    protected abstract void SetValue2(ref TValue2 value);
    protected abstract void ClearValue1();
    protected abstract void ClearValue2();

    protected abstract TValue1 GetValue1();
    protected abstract TValue2 GetValue2();

    // Centralize all construction...

    #region Constructors where neither value is set...

    protected LazyConversionBase(bool resetOtherValueOnConvert)
    {
      
      ResetOtherValueOnConvert = resetOtherValueOnConvert;
      _Owner = OWNER_NONE;
    }

    /// <summary>
    /// Starts with neither value set, so both getters return the default of their type.
    /// </summary>
    protected LazyConversionBase()
      : this(DEFAULT_RESET_VALUE)
    { }

    #endregion

    #region Constructors with one value set...

    protected LazyConversionBase(TValue1 value1, bool resetOtherValueOnConvert)
    {
      
      ResetOtherValueOnConvert = resetOtherValueOnConvert;
      _Owner = OWNER_1;
    }
    protected LazyConversionBase(TValue1 value1)
      : this(value1, DEFAULT_RESET_VALUE)
    {    }

    protected LazyConversionBase(TValue2 value2, bool resetOtherValueOnConvert)
    {
      
      ResetOtherValueOnConvert = resetOtherValueOnConvert;
      _Owner = OWNER_2;
    }

    protected LazyConversionBase(TValue2 value2)
      : this(value2, true)
    {    }

    #endregion

    #region Constructors with both values set...

    /// <summary>
    /// Both values are supplied already in agreement, so neither is dropped on a later read.
    /// </summary>
    protected LazyConversionBase(TValue1 value1, TValue2 value2)
    {
      
      // This scenario means the values must have had a common third way to be convertible...
      ResetOtherValueOnConvert = false;
      _Owner = OWNER_1 | OWNER_2;  // both values are set
    }

    #endregion

    #endregion

    #region Implementation...

    // Exposing internal state...
    public bool Value1Set { get { return (_Owner & OWNER_1) > 0; } }
    public bool Value2Set { get { return (_Owner & OWNER_2) > 0; } }

    public TValue1 Value1
    {
      get
      {
        // Converts only when value 2 is the sole holder. When both are set, the stored value 1 is
        // returned unchanged.
        if ((_Owner & (OWNER_1 | OWNER_2)) == OWNER_2)  // only OWNER_2 means conversion is needed
        {
          SetValue1FromValue2();
          _Owner |= OWNER_1;
          // With reset on, ownership moves entirely to value 1, so a later Value2 read converts
          // back again.
          if (ResetOtherValueOnConvert)
          {
            ClearValue2();
            _Owner &= ~OWNER_2;
          }
        }
        return (_Owner & OWNER_1) > OWNER_NONE ? GetValue1() : default(TValue1);
      }
      set
      {
        // Assigning the type's default counts as clearing, so a default can never be stored as a
        // real value.
        if (!Equals(value, default(TValue1)))  // set
        {
          SetValue1(ref value);
          _Owner |= OWNER_1;
        }
        else  // clear
        {
          ClearValue1();
          _Owner &= ~OWNER_1;
        }
        // Any assignment, set or clear, drops the other value, because it may no longer match.
        if ((_Owner & OWNER_2) > OWNER_NONE)  // reset the other value
        {
          ClearValue2();
          _Owner &= ~OWNER_2;  // clear ownership flag
        }
      }
    }
    public TValue2 Value2
    {
      get
      {
        // Mirrors the Value1 getter. It converts only when value 1 is the sole holder.
        if ((_Owner & (OWNER_1 | OWNER_2)) == OWNER_1)  // only OWNER_1 means conversion is needed
        {
          SetValue2FromValue1();
          _Owner |= OWNER_2;
          if (ResetOtherValueOnConvert)
          {
            ClearValue1();
            _Owner &= ~OWNER_1;
          }
        }
        // Yields the default when nothing is set, without calling GetValue2.
        return (_Owner & OWNER_2) > OWNER_NONE ? GetValue2() : default(TValue2);
      }
      set
      {
        if (!Equals(value, default(TValue2)))  // set
        {
          SetValue2(ref value); 
          _Owner |= OWNER_2;
        }
        else  // clear
        {
          ClearValue2();
          _Owner &= ~OWNER_2;  // clear ownership flag
        }
        // Clears value 1 even when this assignment cleared value 2, which leaves both unset.
        if ((_Owner & OWNER_1) > OWNER_NONE)  // reset the other value
        {
          ClearValue1();
          _Owner &= ~OWNER_1;  // clear ownership flag
        }
      }
    }

    #endregion

  }

}
