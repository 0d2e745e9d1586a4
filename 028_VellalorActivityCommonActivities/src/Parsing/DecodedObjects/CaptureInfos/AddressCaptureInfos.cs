/*
 * Capture collection whose captured values map onto DecodedAddress and which appears in XML under
 * the alias "Address". The parameterless constructor uses "Address" as its path. It declares no
 * nested capture collections, and it lists the address field names as a static array.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
  [XmlAlias("Address")]
  public class AddressCaptureInfos : CaptureInfoCollection
  {
    /// <summary>
    /// Null here means the collection has no nested child collections.
    /// </summary>
    protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties { get { return null; } }

    public override Type ObjectType { get { return typeof(DecodedAddress); } }


    public AddressCaptureInfos(string path) : base(path)
    { }

    public AddressCaptureInfos() : this("Address")
    { }

    private static string[] _PropertyNames =
    {
      "City",
      "StreetNumber",
      "Direction",
      "StreetName",
      "Suffix",
      "PostDirection",
      "SecondaryUnit",
      "SecondaryNumber",
      "State",
      "ZipCode",
      "County",
      "Country",
      "City",
      "CityStateZip",
    };
  }
}
