/*
 * Sets up how decoded records (addresses, heights, names, operators, persons, vehicles,
 * registrations, VINs, weights, jurisdiction codes) appear in a property grid, and how each is
 * summarised as one line of text. The constructor installs a static set of expandable converters,
 * adds a read-only rule under PropertyIdentifier.All, and then renames, hides or formats chosen
 * properties per decoded interface. GetText resolves the attributes for a value's runtime type and
 * renders the value with the converter named in its TypeConverterAttribute. The operator and
 * person converters call the name converter, and the registration converter calls the vehicle
 * converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
	public class DecodedObjectPropertyAttributesProvider : RuleBasedAttributesProvider
	{
		#region Overrides

		public DecodedObjectPropertyAttributesProvider()
		{
			// Every provider instance gets the same static converter array, so converter instances
			// are shared rather than rebuilt per provider.
			TypeConverters = Converters;
			Add(PropertyIdentifier.All, ReadOnlyPropertyRule);

			this.Rename<IDecodedAddress>(nameof(IDecodedAddress.StreetNumber), "Number");
			this.Rename<IDecodedAddress>(nameof(IDecodedAddress.StreetName), "Street");
			this.Hide<IDecodedAddress>(nameof(IDecodedAddress.Line1));

			// Height is shown as a total inch count, and the centimetre twin is hidden so the grid
			// shows only one unit.
			this.Rename<IDecodedHeight>(nameof(IDecodedHeight.Inches), "Total Inches");
			this.Hide<IDecodedHeight>(nameof(IDecodedHeight.Cm));

			this.Rename<IDecodedName>(nameof(IDecodedName.FirstName), "First");
			this.Rename<IDecodedName>(nameof(IDecodedName.MiddleNames), "Middle");
			this.Rename<IDecodedName>(nameof(IDecodedName.LastName), "Last");

			this.Rename<IDecodedOperator>(nameof(IDecodedOperator.ExpirationDate), "Expiration Date");
			this.Rename<IDecodedOperator>(nameof(IDecodedOperator.IdNumber), "Number");
			this.Rename<IDecodedOperator>(nameof(IDecodedOperator.IdType), "Type");
			this.Rename<IDecodedOperator>(nameof(IDecodedOperator.IdStatus), "Status");
			this.Rename<IDecodedOperator>(nameof(IDecodedOperator.JurisdictionVersion), "Jurisdiction Version");
			
			this.Rename<IDecodedPerson>(nameof(IDecodedPerson.Birthdate), "Birth Date");
			this.Rename<IDecodedPerson>(nameof(IDecodedPerson.Gender), "Gender");
			this.Rename<IDecodedPerson>(nameof(IDecodedPerson.EyeColor), "Eye Color");
			this.Rename<IDecodedPerson>(nameof(IDecodedPerson.HairColor), "Hair Color");
			this.Rename<IDecodedPerson>(nameof(IDecodedPerson.Race), "Race");

			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.PlateNumber), "License Plate");
			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.Color), "Color");
			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.Make), "Make");
			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.Model), "Model");
			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.BodyStyle), "Style");
			this.Rename<IDecodedVehicle>(nameof(IDecodedVehicle.ModelYear), "Model Year");

			this.Rename<IDecodedVehicleRegistration>(nameof(IDecodedVehicleRegistration.RegState), "State");
			this.Rename<IDecodedVehicleRegistration>(nameof(IDecodedVehicleRegistration.RegType), "Type");
			this.Rename<IDecodedVehicleRegistration>(nameof(IDecodedVehicleRegistration.ExpDate), "Expiration Date");
			// The grid shows the expiry as month without a leading zero and a four-digit year,
			// while the registration summary text below uses a two-digit month and year.
			this.Format<IDecodedVehicleRegistration>(nameof(IDecodedVehicleRegistration.ExpDate), "M/yyyy");

			// The VIN validity flag, the security code and, below, the metric weight are kept out
			// of the grid through the hide rule.
			this.Add<IDecodedVin>(nameof(IDecodedVin.IsValid), HidePropertyRule);
			this.Add<IDecodedVin>(nameof(IDecodedVin.SecurityCode), HidePropertyRule);

			this.Add<IDecodedWeight>(nameof(IDecodedWeight.Kg), HidePropertyRule);
		}

		/// <summary>
		/// Returns null when the value is null, when no attributes resolve for its runtime type,
		/// when no converter type name is present, or when Type.GetType cannot load that name.
		/// Otherwise it creates a fresh converter instance on each call.
		/// </summary>
		public string GetText(object value)
		{
			string result = null;
			if (value != null)
			{
				AttributeCollection attributes;
				// The identifier carries only the runtime type, so the lookup matches type-level
				// rules rather than a particular property.
				if (TryGetValue(new PropertyIdentifier(null, null, value.GetType()), value, out attributes))
				{
					var tca = attributes.OfType<TypeConverterAttribute>().FirstOrDefault();
					if (tca != null && !string.IsNullOrEmpty(tca.ConverterTypeName))
					{
						var type = Type.GetType(tca.ConverterTypeName);
						if (type != null)
						{
							var converter = type.CreateInstance<TypeConverter>();
							result = converter.ConvertToString(value);
						}
					}
				}
			}

			return result;
		}
		#endregion

		private class DecodedAddressConverter : CustomExpandableObjectConverter<IDecodedAddress>
		{
			#region Overrides

			protected override string GetString(IDecodedAddress value)
			{
				// A missing state becomes null rather than text, and any other state is passed as
				// its ToString name.
				return AddressFormatter.FormatAddress(
					streetNumber: value.StreetNumber,
					direction: value.Direction,
					streetName: value.StreetName,
					streetSuffix: value.Suffix,
					postDirection: value.PostDirection,
					secondaryUnit: value.SecondaryUnit,
					secondaryNumber: value.SecondaryNumber,
					city: value.City,
					state: value.State.HasValue ? value.State.Value.ToString() : null,
					zipCode: value.ZipCode);
			}

			#endregion
		}

		private class DecodedHeightConverter : CustomExpandableObjectConverter<IDecodedHeight>
		{
			#region Overrides

			protected override string GetString(IDecodedHeight value)
			{
				// Worked example: 70 inches gives 5 feet and 10 inches, so the result is 5' 10".
				// 72 gives 6', 10 gives 10", and 0 gives an empty string.
				var inches = value.Inches;
				var feet = inches / 12;
				var moreInches = inches % 12;

				var format = feet > 0
					? moreInches > 0 ? "{0}' {1}\"" : "{0}'"
					: moreInches > 0 ? "{1}\"" : string.Empty;

				return string.Format(format, feet, moreInches);
			}

			#endregion
		}

		private class DecodedNameConverter : CustomExpandableObjectConverter<IDecodedName>
		{
			#region Overrides

			protected override string GetString(IDecodedName value)
			{
				// The title is joined to the first name, and Trim drops the trailing space when
				// FirstName is empty. For example, a title of Dr with no first name gives Dr.
				var first = !string.IsNullOrEmpty(value.Title)
					? (value.Title + " " + value.FirstName).Trim()
					: value.FirstName;

				return NameFormatter.FormatName(
					format: FullNameFormat.FirstMiddleLast,
					first: first,
					middle: value.MiddleNames,
					last: value.LastName,
					suffix: value.Suffix);
			}

			#endregion
		}

		private class DecodedOperatorConverter : CustomExpandableObjectConverter<IDecodedOperator>
		{
			#region Overrides

			protected override string GetString(IDecodedOperator value)
			{
				// Without a name, the fixed word Operator stands in, so the grid never shows an
				// empty summary for an operator.
				return value.Name != null
					? new DecodedNameConverter().ConvertToInvariantString(value.Name)
					: "Operator";
			}

			#endregion
		}

		private class DecodedPersonConverter : CustomExpandableObjectConverter<IDecodedPerson>
		{
			#region Overrides

			protected override string GetString(IDecodedPerson value)
			{
				// This falls back to the fixed word Person when there is no name.
				return value.Name != null
					? new DecodedNameConverter().ConvertToInvariantString(value.Name)
					: "Person";
			}

			#endregion
		}

		private class DecodedVehicleConverter : CustomExpandableObjectConverter<IDecodedVehicle>
		{
			#region Overrides

			protected override string GetString(IDecodedVehicle value)
			{
				// The order is year, make, model, colour. For example, year 1999, make Ford, no
				// model and colour Red join to 1999 Ford Red, because empty entries are dropped
				// before the join.
				var strings = new List<string>
				{
					value.ModelYear.HasValue ? value.ModelYear.Value.ToString() : null, 
					value.Make, 
					value.Model, 
					value.Color
				};

				var strArray = strings
					.Where(x => !string.IsNullOrEmpty(x))
					.ToArray();

				return string.Join(" ", strArray);
			}

			#endregion
		}

		private class DecodedVehicleRegistrationConverter : CustomExpandableObjectConverter<IDecodedVehicleRegistration>
		{
			#region Overrides

			protected override string GetString(IDecodedVehicleRegistration value)
			{	
				// The vehicle converter's text is the base, and " Exp: " with a two-digit month
				// and year is added only when an expiry exists.
				var text = new DecodedVehicleConverter().ConvertToInvariantString(value);
				if (value.ExpDate.HasValue)
				{
					text += string.Format(" Exp: {0:MM/yy}", value.ExpDate.Value);
				}

				return text;
			}

			#endregion
		}

		private class DecodedVinConverter : CustomExpandableObjectConverter<IDecodedVin>
		{
			#region Overrides

			protected override string GetString(IDecodedVin value)
			{
				// The VIN is shown when present; otherwise the literal VIN is used as a
				// placeholder.
				return !string.IsNullOrEmpty(value.Vin) ? value.Vin : "VIN";
			}

			#endregion
		}

		private class DecodedWeightConverter : CustomExpandableObjectConverter<IDecodedWeight>
		{
			#region Overrides

			protected override string GetString(IDecodedWeight value)
			{
				// A weight of zero or less gives an empty string. For example, 180 gives 180 lbs.
				return value.Lbs > 0
					? string.Format("{0} lbs", value.Lbs)
					: string.Empty;
			}

			#endregion
		}

		private class JurisdictionCodesConverter : CustomExpandableObjectConverter<IJurisdictionCodes>
		{
			#region Overrides

			protected override string GetString(IJurisdictionCodes value)
			{
				// The format is chosen so that absent parts leave no stray colon. Codes A with
				// description Auto gives A: Auto, codes alone give A, a description alone gives
				// Auto, and neither gives an empty string.
				var format = !string.IsNullOrEmpty(value.Codes)
								? !string.IsNullOrEmpty(value.Description)
									? "{0}: {1}"
									: "{0}"
								: !string.IsNullOrEmpty(value.Description)
									? "{1}"
									: string.Empty;

				return string.Format(format, value.Codes, value.Description);
			}

			#endregion
		}

		private static IEnumerable<ExpandableObjectConverter> Converters
		{
			get { return _Converters; }
		}

		/// <summary>
		/// ToArray runs the iterator once when the class initialises, so each converter exists as a
		/// single instance and enumerating Converters never builds new ones.
		/// </summary>
		private static readonly IEnumerable<ExpandableObjectConverter> _Converters =
			GetExpandableObjectConverters().ToArray();

		/// <summary>
		/// The yield order fixes the order of converters in the shared array handed to
		/// TypeConverters.
		/// </summary>
		private static IEnumerable<ExpandableObjectConverter> GetExpandableObjectConverters()
		{
			yield return new DecodedAddressConverter();
			yield return new DecodedHeightConverter();
			yield return new DecodedNameConverter();
			yield return new DecodedOperatorConverter();
			yield return new DecodedPersonConverter();
			yield return new DecodedVehicleConverter();
			yield return new DecodedVehicleRegistrationConverter();
			yield return new DecodedVinConverter();
			yield return new DecodedWeightConverter();
			yield return new JurisdictionCodesConverter();
		}
	}
}
