/*
 * Sorts decoded objects by a fixed rank for each kind, and ranks them by type alone, not by
 * content. Null compares before any object. Objects of the same kind compare equal, and types that
 * are not recognized get the largest rank so they sort after every known kind.
 */
namespace Vellalor.digiTICKET.Modules.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Vellalor.digiTICKET.Decoding;
	using Vellalor.digiTICKET.Decoding.Address;
	using Vellalor.digiTICKET.Decoding.Configuration.Printer;
	using Vellalor.digiTICKET.Decoding.Decal;
	using Vellalor.digiTICKET.Decoding.DriversLicense;
	using Vellalor.digiTICKET.Decoding.Location;
	using Vellalor.digiTICKET.Decoding.Name;
	using Vellalor.digiTICKET.Decoding.Person;
	using Vellalor.digiTICKET.Decoding.StateDecal;
	using Vellalor.digiTICKET.Decoding.Tag;
	using Vellalor.digiTICKET.Decoding.VehicleRegistration;
	using Vellalor.digiTICKET.Decoding.Vin;

	internal class DecodedObjectComparer : IComparer<IDecodedObject>
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public int Compare(IDecodedObject x, IDecodedObject y)
		{
			var result = 0;
			// Two nulls are equal. A single null sorts first.
			if ((x == null) && (y == null))
			{
				result = 0;
			}
			else if (x == null)
			{
				result = -1;
			}
			else if (y == null)
			{
				result = 1;
			}
			else
			{
				// For example, a person (rank 2) against a VIN (rank 8) gives 2.CompareTo(8) = -1,
				// so the person comes first.
				result = GetDecodedObjectProcessIndex(x).CompareTo(GetDecodedObjectProcessIndex(y));
			}
			return result;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private static int GetDecodedObjectProcessIndex(IDecodedObject decodedObject)
		{
			int result;

			// The first matching test wins, so an object that implements several of these
			// interfaces gets the rank of the earliest one checked. Ranks run from 1 to 11.
			if (decodedObject is IDecodedOperator)
			{
				result = 1;
			}
			else if (decodedObject is IDecodedPerson)
			{
				result = 2;
			}
			else if (decodedObject is IDecodedVehicleRegistration)
			{
				result = 3;
			}
			else if (decodedObject is IDecodedStateDecal)
			{
				result = 4;
			}
			else if (decodedObject is IDecodedDecal)
			{
				result = 5;
			}
			else if (decodedObject is IDecodedName)
			{
				result = 6;
			}
			else if (decodedObject is IDecodedAddress)
			{
				result = 7;
			}
			else if (decodedObject is IDecodedVin)
			{
				result = 8;
			}
			else if (decodedObject is IDecodedTag)
			{
				result = 9;
			}
			else if (decodedObject is IDecodedPrinterConfiguration)
			{
				result = 10;
			}
			else if (decodedObject is IDecodedLocation)
			{
				result = 11;
			}
			else
			{
				// Two unrecognized objects both get Int32.MaxValue and therefore compare equal.
				result = Int32.MaxValue;
			}
			return result;
		}
	}
}
