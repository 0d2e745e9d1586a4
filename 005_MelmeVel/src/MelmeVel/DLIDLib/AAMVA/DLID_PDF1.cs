/*
 * Exposes the fields of a version-1 card, reading each one by an element ID from
 * EmbeddedResources.hz through the base helpers GetFirstElement and GetDate. It overrides the
 * common IdNumber, IssueDate, ExpirationDate and the three jurisdiction code sets so that each
 * prefers the license value and falls back to the permit value when the license one is missing.
 * Address chooses between the mailing and residence addresses, and merges the two when they fill
 * each other's gaps.
 */
using DriverLicense;
using System;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.AAMVA
{
	public sealed partial class DLID_PDF1 : DLID_PDF
	{
		public string MedicalCodes
		{
			get
			{
				return GetFirstElement(new string[] { EmbeddedResources.hz(5335), "" });
			}
		}

		public string LicenseIdNumber
		{
			get
			{
				return GetFirstElement(new string[] { EmbeddedResources.hz(4015) });
			}
		}

		public DateTime? LicenseIssueDate
		{
			get
			{
				return GetDate(EmbeddedResources.hz(4064));
			}
		}

		public DateTime LicenseExpirationDate
		{
			get
			{
				DateTime result;
				// The property is not nullable, so a missing date becomes DateTime.MinValue, and
				// ExpirationDate reads that value as "absent".
				DateTime? dateTime = GetDate(EmbeddedResources.hz(4071));
				if (dateTime.HasValue)
				{
					result = dateTime.Value;
				}
				else
				{
					result = DateTime.MinValue;
				}
				return result;
			}
		}

		public string PermitIdNumber
		{
			get
			{
				return GetFirstElement(new string[] { EmbeddedResources.hz(5387) });
			}
		}

		public DateTime? PermitIssueDate
		{
			get
			{
				return GetDate(EmbeddedResources.hz(5394));
			}
		}

		public DateTime? PermitExpirationDate
		{
			get
			{
				return GetDate(EmbeddedResources.hz(5401));
			}
		}

		public override string IdNumber
		{
			get
			{
				string result = LicenseIdNumber;
				// Null and empty both count as missing, so an empty license ID falls through to
				// the permit ID, which may itself be null.
				if (String.IsNullOrEmpty(result))
				{
					result = PermitIdNumber;
				}
				return result;
			}
		}

		public override DateTime? IssueDate
		{
			get
			{
				DateTime? dateTime = LicenseIssueDate;
				DateTime? result;
				// The license date wins whenever it has a value, even if a permit date also
				// exists.
				if (!dateTime.HasValue)
				{
					result = PermitIssueDate;
				}
				else
				{
					result = dateTime;
				}
				return result;
			}
		}

		public override DateTime ExpirationDate
		{
			get
			{
				DateTime dateTime = LicenseExpirationDate;
				// DateTime.MinValue is the sentinel from LicenseExpirationDate. If the permit date
				// is also missing, MinValue is returned unchanged rather than null.
				if (DateTime.Compare(dateTime, DateTime.MinValue) == 0)
				{
					DateTime? permitExpirationDate = PermitExpirationDate;
					if (permitExpirationDate.HasValue)
					{
						dateTime = PermitExpirationDate.Value;
					}
				}
				return dateTime;
			}
		}

		public override JurisdictionCodes JurisdictionVehicleClass
		{
			get
			{
				JurisdictionCodes result;
				// JurisdictionCodes.Empty marks the license set as absent, and only then is the
				// permit set used. The same rule holds for restrictions and endorsements below.
				if (LicenseJurisdictionVehicleClass == JurisdictionCodes.Empty)
				{
					result = PermitJurisdictionVehicleClass;
				}
				else
				{
					result = LicenseJurisdictionVehicleClass;
				}
				return result;
			}
		}

		public override JurisdictionCodes JurisdictionRestrictions
		{
			get
			{
				JurisdictionCodes result;
				if (LicenseJurisdictionRestrictions == JurisdictionCodes.Empty)
				{
					result = PermitJurisdictionRestrictions;
				}
				else
				{
					result = LicenseJurisdictionRestrictions;
				}
				return result;
			}
		}

		public override JurisdictionCodes JurisdictionEndorsements
		{
			get
			{
				JurisdictionCodes result;
				if (LicenseJurisdictionEndorsements == JurisdictionCodes.Empty)
				{
					result = PermitJurisdictionEndorsements;
				}
				else
				{
					result = LicenseJurisdictionEndorsements;
				}
				return result;
			}
		}

		public override Address Address
		{
			get
			{
				Address result;
				// If the two addresses are complementary, they are merged field by field.
				// Otherwise mailing is kept, unless it equals Address.Empty or it lacks Address1
				// while residence has one.
				if (AreComplementary(MailingAddress, ResidenceAddress))
				{
					result = MergeAddresses(MailingAddress, ResidenceAddress);
				}
				else
				{
					Address address = MailingAddress;
					if ((address == Address.Empty) || (String.IsNullOrEmpty(address.Address1) && !String.IsNullOrEmpty(ResidenceAddress.Address1)))
					{
						address = ResidenceAddress;
					}
					result = address;
				}
				return result;
			}
		}

		/// <summary>
		/// Returns true only when Address1, City, State and ZipCode are each set on exactly one
		/// side and Address2 is not set on both. Country is not checked. For example, mailing with
		/// only Address1 and residence with only City, State and ZipCode gives true, but both
		/// having City gives false.
		/// </summary>
		private bool AreComplementary(Address mailing, Address residence)
		{
			bool result;
			// XOR of the two emptiness tests, so both empty or both filled rejects the pair.
			if (!(String.IsNullOrEmpty(mailing.Address1) ^ String.IsNullOrEmpty(residence.Address1)))
			{
				result = false;
			}
			else if (!String.IsNullOrEmpty(mailing.Address2) && !String.IsNullOrEmpty(residence.Address2))
			{
				result = false;
			}
			else if (!(String.IsNullOrEmpty(mailing.City) ^ String.IsNullOrEmpty(residence.City)))
			{
				result = false;
			}
			else if (!(String.IsNullOrEmpty(mailing.State) ^ String.IsNullOrEmpty(residence.State)))
			{
				result = false;
			}
			else if (!(String.IsNullOrEmpty(mailing.ZipCode) ^ String.IsNullOrEmpty(residence.ZipCode)))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Residence wins per field, and mailing fills only the empty ones. Country is merged too,
		/// although AreComplementary never compares it.
		/// </summary>
		private Address MergeAddresses(Address mailing, Address residence)
		{
			return new Address
			{
				Address1 = (String.IsNullOrEmpty(residence.Address1) ? mailing.Address1 : residence.Address1),
				Address2 = (String.IsNullOrEmpty(residence.Address2) ? mailing.Address2 : residence.Address2),
				City = (String.IsNullOrEmpty(residence.City) ? mailing.City : residence.City),
				State = (String.IsNullOrEmpty(residence.State) ? mailing.State : residence.State),
				ZipCode = (String.IsNullOrEmpty(residence.ZipCode) ? mailing.ZipCode : residence.ZipCode),
				Country = (String.IsNullOrEmpty(residence.Country) ? mailing.Country : residence.Country)
			};
		}

		/// <summary>
		/// Fixes the version at 1 for the base parser.
		/// </summary>
		internal DLID_PDF1(string data) : base(data, 1)
		{
		}

		internal DLID_PDF1(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
