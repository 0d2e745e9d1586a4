/*
 * Holds a pair of values of two types and the two delegates that convert between them. The base
 * class tracks which side is set and calls the protected overrides below to store, clear, read or
 * convert. A missing side is produced through its delegate when its getter is first read.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Xml
{
  // Uses method-injection to convert between any set of types...
  public class LazyConversion<TValue1, TValue2> : LazyConversionBase<TValue1, TValue2>
  {
    /// <summary>
    /// Called to produce value 2 when only value 1 is held.
    /// </summary>
    private Func<TValue1, TValue2> _Value1ToValue2Method;
    /// <summary>
    /// Called to produce value 1 when only value 2 is held.
    /// </summary>
    private Func<TValue2, TValue1> _Value2ToValue1Method;

    private TValue1 _Value1;
    private TValue2 _Value2;

    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, bool resetOtherValueOnConvert )
      : base( resetOtherValueOnConvert )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
    }
   
    /// <summary>
    /// The base defaults the reset option to true here.
    /// </summary>
    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
    }   

    /// <summary>
    /// The base constructor only records that value 1 is owned; the value itself is kept in this
    /// class.
    /// </summary>
    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, TValue1 value1, bool resetOtherValueOnConvert )
      : base( value1, resetOtherValueOnConvert )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
      _Value1 = value1;
    }

    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, TValue1 value1 )
      : base( value1 )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
      _Value1 = value1;
    }

    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, TValue2 value2, bool resetOtherValueOnConvert )
      : base( value2, resetOtherValueOnConvert )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
      _Value2 = value2;
    }

    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, TValue2 value2 )
      : base( value2 )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
      _Value2 = value2;
    }

    /// <summary>
    /// With both values given, the base marks both as owned and turns off the reset option.
    /// </summary>
    public LazyConversion( Func<TValue1, TValue2> value1ToValue2Method, Func<TValue2, TValue1> value2ToValue1Method, TValue1 value1, TValue2 value2 )
      : base( value1, value2 )
    {
      _Value1ToValue2Method = value1ToValue2Method;
      _Value2ToValue1Method = value2ToValue1Method;
      _Value1 = value1;
      _Value2 = value2;
    }
   
    /// <summary>
    /// The base Value2 getter calls this only when value 1 alone is owned. If the reset option is
    /// on, value 1 is then cleared, so reading the sides in turn converts again each time.
    /// </summary>
    protected override void SetValue2FromValue1() { _Value2 = _Value1ToValue2Method( _Value1 ); }
    protected override void SetValue1FromValue2() { _Value1 = _Value2ToValue1Method( _Value2 ); }
    
    /// <summary>
    /// The base setters call these only for non-default values; a default value clears that side
    /// instead.
    /// </summary>
    protected override void SetValue1( ref TValue1 value ) { _Value1 = value; }
    protected override void SetValue2( ref TValue2 value ) { _Value2 = value; }
    
    protected override void ClearValue1() { _Value1 = default( TValue1 ); }
    protected override void ClearValue2() { _Value2 = default( TValue2 ); }

    /// <summary>
    /// The base returns default rather than calling these when the side's ownership flag is not
    /// set.
    /// </summary>
    protected override TValue1 GetValue1() { return _Value1; }
    protected override TValue2 GetValue2() { return _Value2; }
  }
}
