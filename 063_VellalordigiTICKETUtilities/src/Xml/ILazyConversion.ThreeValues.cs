/*
 * Adds a third value with its own Value3Set flag to the two-value form.
 */
namespace Vellalor.digiTICKET.Utilities.Xml
{
  public interface ILazyConversion<TValue1, TValue2, TValue3> : ILazyConversion<TValue1, TValue2>
  {
    bool Value3Set { get; }
    TValue3 Value3 { get; set; }
  }
}
