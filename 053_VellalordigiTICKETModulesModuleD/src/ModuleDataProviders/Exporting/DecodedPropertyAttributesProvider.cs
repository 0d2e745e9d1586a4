/*
 * Builds the attribute rules that shape how decoded address, height, weight, person, vehicle,
 * registration, VIN, name and operator objects appear in a property grid. A read-only rule is
 * registered under PropertyIdentifier.All, some properties get display names and some are hidden.
 * The constructor registers every rule and hands the base class the expandable converters that a
 * static method finds by reflection in the executing assembly. GetText reuses the same rule lookup
 * to turn a whole value into text through whatever TypeConverter its attributes name. One shared
 * instance is exposed as Default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting
{
  internal class DecodedPropertyAttributesProvider : RuleBasedAttributesProvider
  {
    public DecodedPropertyAttributesProvider()
    {
      // Every instance, Default included, shares the one converter list built by reflection.
      TypeConverters = Converters;

      Add(PropertyIdentifier.All, ReadOnlyPropertyRule);

      this.Add<IDecodedAddress>("StreetName", RenamePropertyRule("Street"));
      this.Add<IDecodedAddress>("Line1", HidePropertyRule);

      this.Add<IDecodedHeight>("TotalInches", RenamePropertyRule("Total Inches"));
      this.Add<IDecodedHeight>("Cm", HidePropertyRule);

      this.Add<IDecodedWeight>("Kg", HidePropertyRule);

      this.Add<IDecodedPerson>("Birthdate", RenamePropertyRule("Birth Date"));
      this.Add<IDecodedPerson>("Gender", RenamePropertyRule("Gender"));
      this.Add<IDecodedPerson>("EyeColor", RenamePropertyRule("Eye Color"));
      this.Add<IDecodedPerson>("HairColor", RenamePropertyRule("Hair Color"));
      this.Add<IDecodedPerson>("Race", RenamePropertyRule("Race"));

      this.Add<IDecodedVehicle>("PlateNumber", RenamePropertyRule("License Plate"));
      this.Add<IDecodedVehicle>("Color", RenamePropertyRule("Color"));
      this.Add<IDecodedVehicle>("Make", RenamePropertyRule("Make"));
      this.Add<IDecodedVehicle>("Model", RenamePropertyRule("Model"));
      this.Add<IDecodedVehicle>("BodyStyle", RenamePropertyRule("Style"));
      this.Add<IDecodedVehicle>("ModelYear", RenamePropertyRule("Model Year"));

      this.Add<IDecodedVehicleRegistration>("RegState", RenamePropertyRule("State"));
      this.Add<IDecodedVehicleRegistration>("RegType", RenamePropertyRule("Type"));
      this.Add<IDecodedVehicleRegistration>("ExpDate", RenamePropertyRule("Expiration Date"));
      // ExpDate gets a second rule besides its rename; "M/yyyy" shows the month without a leading
      // zero before a four-digit year, so September shows as 9/ followed by the year.
      this.Add<IDecodedVehicleRegistration>("ExpDate", FormatPropertyValueRule("M/yyyy"));

      this.Add<IDecodedVin>("IsValid", HidePropertyRule);
      this.Add<IDecodedVin>("SecurityCode", HidePropertyRule);

      this.Add<IDecodedName>("FirstName", RenamePropertyRule("First"));
      this.Add<IDecodedName>("MiddleNames", RenamePropertyRule("Middle"));
      this.Add<IDecodedName>("LastName", RenamePropertyRule("Last"));

      this.Add<IDecodedOperator>("ExpirationDate", RenamePropertyRule("Expiration Date"));
      this.Add<IDecodedOperator>("IdNumber", RenamePropertyRule("Number"));
      this.Add<IDecodedOperator>("IdType", RenamePropertyRule("Type"));
      this.Add<IDecodedOperator>("IdStatus", RenamePropertyRule("Status"));
      this.Add<IDecodedOperator>("JurisdictionVersion", RenamePropertyRule("Jurisdiction Version"));
    }

    /// <summary>
    /// Returns null when value is null, when no rules match, when the matched attributes carry no
    /// TypeConverterAttribute with a non-empty name, or when that name does not resolve to a type;
    /// only the first converter attribute is used.
    /// </summary>
    public string GetText(object value)
    {
      string returnResult = null;

      if (value != null)
      {
        AttributeCollection attributes;

        // The identifier is built only from the value's runtime type, with its other two parts
        // null, so the lookup is keyed on that type.
        if (TryGetValue(new PropertyIdentifier(null, null, value.GetType()), value, out attributes))
        {
          var converterAttribute = attributes.OfType<TypeConverterAttribute>().FirstOrDefault();

          if (converterAttribute != null && !string.IsNullOrEmpty(converterAttribute.ConverterTypeName))
          {
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib, and returns null rather than throwing when nothing is found.
            var converterType = System.Type.GetType(converterAttribute.ConverterTypeName);

            if (converterType != null)
            {
              // A new converter instance is made on each call; none is cached.
              var typeConverter = converterType.CreateInstance<TypeConverter>();

              returnResult = typeConverter.ConvertToString(value);
            }
          }
        }
      }

      return returnResult;
    }

    public static IEnumerable<ExpandableObjectConverter> Converters
    {
      get
      {
        return _Converters;
      }
    }

    public static RuleBasedAttributesProvider Default
    {
      get
      {
        return _Default;
      }
    }

    /// <summary>
    /// Scans every type in the executing assembly and makes one instance of each type that passes
    /// IsInstanceType and derives from ExpandableObjectConverter. The result is a list, so the scan
    /// runs once, when _Converters is initialized, and not on each enumeration.
    /// </summary>
    private static IEnumerable<ExpandableObjectConverter> GetExpandableObjectConverters()
    {
      List<ExpandableObjectConverter> returnResult = new List<ExpandableObjectConverter>();

      IEnumerable<System.Type> converterTypes =
        from x in Assembly.GetExecutingAssembly().GetTypes()
        where x.IsInstanceType() &&
              typeof(ExpandableObjectConverter).IsAssignableFrom(x)
        select x;

      foreach (System.Type converterType in converterTypes)
      {
        returnResult.Add(converterType.CreateInstance<ExpandableObjectConverter>());
      }

      return returnResult;
    }

    /// <summary>
    /// Must stay declared before _Default: static initializers run in textual order, and the
    /// Default constructor reads Converters, which would still be null if this came later.
    /// </summary>
    private static IEnumerable<ExpandableObjectConverter> _Converters = GetExpandableObjectConverters();

    private static DecodedPropertyAttributesProvider _Default = new DecodedPropertyAttributesProvider();
  }
}
