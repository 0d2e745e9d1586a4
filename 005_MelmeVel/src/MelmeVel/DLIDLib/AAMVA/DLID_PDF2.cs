/*
 * Reads element codes such as DCA or DCG from the primary subfile of a track decoded by the base
 * class. It returns them as raw strings or as normalized values built by AgeCalculator helpers.
 * Plain string properties re-read their element on each call. The vehicle class, endorsement and
 * restriction values are computed once and cached behind a per-property StaticLocalInitFlag that
 * each constructor creates. Country combines an explicit country element with a fallback derived
 * from the issuer.
 */
#pragma warning disable
namespace MelmeVel.DLIDLib.AAMVA
{
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	using System.Runtime.CompilerServices;
	using MelmeVel;
	
	public partial class DLID_PDF2 : DLID_PDF
	{
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes _DocumentIssuer;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.VehicleClasses _StandardVehicleClass;
		
		[CompilerGenerated()]
		private StaticLocalInitFlag _StandardVehicleClass_Init;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Endorsements _StandardEndorsements;
		
		[CompilerGenerated()]
		private StaticLocalInitFlag _StandardEndorsements_Init;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes _Issuer;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Height _Height;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Name _Name;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Weight _Weight;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Restrictions _StandardRestrictions;
		
		[CompilerGenerated()]
		private StaticLocalInitFlag _StandardRestrictions_Init;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Name _HeldFirstName;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.Address _Address;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes _BirthJurisdictionCode;
		
		[CompilerGenerated()]
		private MelmeVel.DLIDLib.UnitNormalization.RaceEthnicity _Race;
		
		/// <summary>
		/// Without an explicit version, the base is given 2 as the AAMVA version.
		/// </summary>
		internal DLID_PDF2(string strTrack) : 
				base(strTrack, 2)
		{
			// The cached getters lock on these flags, so every constructor must create all three
			// before any getter runs; locking on a null flag would throw.
			_StandardVehicleClass_Init = new StaticLocalInitFlag();
			_StandardEndorsements_Init = new StaticLocalInitFlag();
			_StandardRestrictions_Init = new StaticLocalInitFlag();
		}
		
		internal DLID_PDF2(string strTrack, byte AAMVAVersion) : 
				base(strTrack, AAMVAVersion)
		{
			_StandardVehicleClass_Init = new StaticLocalInitFlag();
			_StandardEndorsements_Init = new StaticLocalInitFlag();
			_StandardRestrictions_Init = new StaticLocalInitFlag();
		}
		
		internal DLID_PDF2(global::DriverLicense.DriverLicenseHeader t, string strTrack) : 
				base(t, strTrack)
		{
			_StandardVehicleClass_Init = new StaticLocalInitFlag();
			_StandardEndorsements_Init = new StaticLocalInitFlag();
			_StandardRestrictions_Init = new StaticLocalInitFlag();
		}
		
		/// <summary>
		/// Gets the country that this ID belongs to - either USA, Canada, or Mexico
		/// </summary>
		public MelmeVel.DLIDLib.Country Country
		{
			get
			{
				MelmeVel.DLIDLib.Country Retval;
				// A track without DCG, or with a DCG that sanitizes to empty, falls back to the
				// country implied by the Issuer property.
				if (PrimarySubfile.ContainsElement("DCG"))
				{
					// Upper-casing with the module culture lets a lower-case code such as "can"
					// match the comparisons below.
					string strCountryCode = global::DriverLicense.LicensingModule.Sanitize(PrimarySubfile.GetElement("DCG")).ToUpper(global::DriverLicense.LicensingModule.Culture);
					if ((strCountryCode == ""))
					{
						Retval = global::DriverLicense.AgeCalculator.IIssuerCountry(this.Issuer);
					}
					else if ((strCountryCode == "USA"))
					{
						Retval = MelmeVel.DLIDLib.Country.USA;
					}
					else if ((strCountryCode == "CAN"))
					{
						Retval = MelmeVel.DLIDLib.Country.Canada;
					}
					else if ((strCountryCode == "MEX"))
					{
						Retval = MelmeVel.DLIDLib.Country.Mexico;
					}
					else
					{
						// Any other non-empty code, such as "GBR", gives Invalid rather than the
						// issuer fallback.
						Retval = MelmeVel.DLIDLib.Country.Invalid;
					}
				}
				else
				{
					Retval = global::DriverLicense.AgeCalculator.IIssuerCountry(this.Issuer);
				}
				return Retval;
			}
		}
		
		public string DocumentDiscriminator
		{
			get
			{
				return this.GetFirstElement(new string[] {
							"DCF"});
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.CommercialVehicleCodes CommercialVehicleCodes
		{
			get
			{
				// Only this value is sanitized before AgeCalculator parses it; the other getters
				// pass the element text as read.
				return global::DriverLicense.AgeCalculator.IPossibleCvcs(global::DriverLicense.LicensingModule.Sanitize(this.GetFirstElement(new string[] {
								"DBC"})));
			}
		}
		
		public string PlaceOfBirth
		{
			get
			{
				return this.GetFirstElement(new string[] {
							"DCI"});
			}
		}
		
		public string AuditInfo
		{
			get
			{
				return this.GetFirstElement(new string[] {
							"DCJ"});
			}
		}
		
		public string InventoryControlNumber
		{
			get
			{
				return this.GetFirstElement(new string[] {
							"DCK"});
			}
		}
		
		/// <summary>
		/// This gets the "normalized" version of the vehicle class
		/// </summary>
		public MelmeVel.DLIDLib.UnitNormalization.VehicleClasses StandardVehicleClass
		{
			get
			{
				// The flag serves as both the lock and the state: 0 means not yet computed, 2
				// means computing, 1 means done.
				lock (_StandardVehicleClass_Init)
				{
					try
					{
						if ((_StandardVehicleClass_Init.State == 0))
						{
							// State 2 is set before the lookup so that a reentrant call on the
							// same thread, which the lock lets through, throws
							// IncompleteInitialization instead of recursing.
							_StandardVehicleClass_Init.State = 2;
							_StandardVehicleClass = global::DriverLicense.AgeCalculator.IPossibleClass(this.GetFirstElement(new string[] {
										"DCA"}));
						}
						else if ((_StandardVehicleClass_Init.State == 2))
						{
							throw new IncompleteInitialization();
						}
					}
					finally
					{
						// The finally block marks the value done even if the lookup threw, so a
						// failed first read is not retried and later calls return the default
						// value.
						_StandardVehicleClass_Init.State = 1;
					}
				}
				// Later calls find state 1 and return the cached value without reading DCA again.
				return _StandardVehicleClass;
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Endorsements StandardEndorsements
		{
			get
			{
				lock (_StandardEndorsements_Init)
				{
					try
					{
						if ((_StandardEndorsements_Init.State == 0))
						{
							_StandardEndorsements_Init.State = 2;
							// This uses the same once-only scheme as StandardVehicleClass, keyed
							// on its own flag and reading DCB.
							_StandardEndorsements = global::DriverLicense.AgeCalculator.IPossibleEndorsements(this.GetFirstElement(new string[] {
										"DCB"}));
						}
						else if ((_StandardEndorsements_Init.State == 2))
						{
							throw new IncompleteInitialization();
						}
					}
					finally
					{
						_StandardEndorsements_Init.State = 1;
					}
				}
				return _StandardEndorsements;
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Restrictions StandardRestrictions
		{
			get
			{
				lock (_StandardRestrictions_Init)
				{
					try
					{
						if ((_StandardRestrictions_Init.State == 0))
						{
							_StandardRestrictions_Init.State = 2;
							// This uses the same once-only scheme, reading DCD; each cached
							// property has its own flag, so they lock independently.
							_StandardRestrictions = global::DriverLicense.AgeCalculator.IPossibleRestrictions(this.GetFirstElement(new string[] {
										"DCD"}));
						}
						else if ((_StandardRestrictions_Init.State == 2))
						{
							throw new IncompleteInitialization();
						}
					}
					finally
					{
						_StandardRestrictions_Init.State = 1;
					}
				}
				return _StandardRestrictions;
			}
		}
	}
}
