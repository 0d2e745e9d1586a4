using System;

namespace Vellalor.digiTICKET.Utilities.Xml
{
  /// <summary>
  /// Binary data held as base64 text (Value1, as written to XML) or as bytes (Value2), each
  /// converted from the other only when asked for.
  /// </summary>
  public class LazyBinaryValue : LazyConversion<string, byte[]>
  {
    public LazyBinaryValue()
      : base(x => x == null ? null : Convert.FromBase64String(x), x => x == null ? null : Convert.ToBase64String(x))
    {
    }

    public bool HasValue
    {
      get { return Value1Set || Value2Set; }
    }

    public string Text
    {
      get { return Value1; }
    }
  }
}
