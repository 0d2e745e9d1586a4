/*
 * Holds decoded name, address, height and jurisdiction-code values as serializable property bags.
 * Only two values are computed: the address's first line, formatted from the object's own fields,
 * and the height in centimetres, derived from inches.
 */
using System;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;

// The [Serializable] name, address, height and jurisdiction-code parts that 028's DecodedPerson and
// DecodedOperator (beside DecodedWeight) are written with; the Decoding library's own copies are
// static, internal or not serializable, so the *.M2M payloads carry these.
namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
  [Serializable]
  public class DecodedName : IDecodedName
  {
    public string Title { get; set; }
    public string FirstName { get; set; }
    public string MiddleNames { get; set; }
    public string LastName { get; set; }
    public string Suffix { get; set; }
  }

  [Serializable]
  public class DecodedAddress : IDecodedAddress
  {
    public string StreetNumber { get; set; }
    public string Direction { get; set; }
    public string StreetName { get; set; }
    public string Suffix { get; set; }
    public string PostDirection { get; set; }
    public string SecondaryUnit { get; set; }
    public string SecondaryNumber { get; set; }
    public string City { get; set; }
    public State? State { get; set; }
    public string ZipCode { get; set; }
    public string County { get; set; }
    public string Country { get; set; }

    public string Line1
    {
      // Formatted again on every read, so it reflects any field set after construction.
      get { return AddressDecoder.FormatLine1(this); }
    }
  }

  [Serializable]
  public class DecodedHeight : IDecodedHeight
  {
    private const decimal INCHES_TO_CM = 2.54m;

    public int Cm
    {
      // Cm has no setter and no backing field, so only Inches is stored. Decimal Math.Round rounds
      // midpoints to even: 70 inches gives 177.8, so 178; 25 inches gives exactly 63.5, so 64.
      get { return (int)Math.Round(Inches * INCHES_TO_CM); }
    }

    public int Inches { get; set; }
  }

  [Serializable]
  public class DecodedJurisdictionCodes : IJurisdictionCodes
  {
    public string Codes { get; set; }
    public string Description { get; set; }
  }
}
