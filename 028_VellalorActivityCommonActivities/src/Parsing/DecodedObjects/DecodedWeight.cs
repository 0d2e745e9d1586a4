/*
 * Holds a weight stored as whole pounds and derives kilograms on demand. TryParseWeight accepts
 * only the "Lbs" format and builds the object from an integer string.
 */
using System;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
  [Serializable]
  public class DecodedWeight : IDecodedWeight, IDecodedObject
  {
    private const double KG_PER_POUND = 0.453592;
    private const double POUND_PER_KG = 2.20462;

    private const string IN_POUNDS = "Lbs";

    private int _Pounds;

    #region IDecodedWeight implementation

    public int Kg
    {
      // Math.Round uses banker's rounding by default; 150 lbs gives 68.0388, which rounds to 68
      // kg.
      get { return (int)Math.Round(Lbs * KG_PER_POUND); }
    }

    public int Lbs
    {
      get { return _Pounds; }
      set { _Pounds = value; }
    }

    #endregion


    #region Parsing

    public static bool TryParseWeight(string value, string format, out DecodedWeight decodedWeight)
    {
      decodedWeight = null;
      // A null or empty value returns false before the format is checked.
      if (!string.IsNullOrEmpty(value))
      {
        switch (format)
        {
          case IN_POUNDS:
            decodedWeight = PoundsToDecodedWeight(value);
            break;

          default:
            // An unknown format throws instead of returning false.
            throw new FormatException(string.Format("Weight format \"{0}\" not recognized", format));
        }
      }

      return decodedWeight != null;
    }

    private static DecodedWeight PoundsToDecodedWeight(string value)
    {
      int result;
      if (!Int32.TryParse(value, out result))
      {
        // A non-integer such as "12.5" becomes 0 lbs, and parsing still reports success.
        result = 0;
      }

      return new DecodedWeight { Lbs = result };
    }

    #endregion
  }
}
