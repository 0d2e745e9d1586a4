/*
 * Holds two settable values, each with a flag reporting whether it is set.
 */
namespace Vellalor.digiTICKET.Utilities.Xml
{
  public interface ILazyConversion<TValue1, TValue2>
  {
    TValue1 Value1 { get; set; }
    TValue2 Value2 { get; set; }

    bool Value1Set { get; }
    bool Value2Set { get; }
  }
}
