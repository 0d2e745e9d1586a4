/*
 * Declares the shared enumerations, delegates and interfaces that the identification library's
 * parsing and validation code exchange. Value enums such as Gender, HairColor and Residency use 0
 * for Unspecified and int.MinValue for Invalid, so a default value reads as "not given" rather
 * than "bad". The Flags enums give each option its own bit so several can be combined in one
 * value. Issuer holds one fixed numeric identifier per issuing authority, and Validator.Validate
 * treats any number outside this list as Invalid.
 */
using System;
using System.Drawing;

namespace App
{
	/// <summary>
	/// Values start at 1, so default(ScanStage) is 0, which is not a named member.
	/// </summary>
	internal enum ScanStage
	{
		Initial = 1,
		Reading = 2,
		Parsing = 3,
		Validating = 4,
		Complete = 5,
	}
	internal enum ChannelKind
	{
		Unassigned = 0,
		Primary = 1,
		Secondary = 2,
		Tertiary = 3,
	}
	internal delegate string ElementDecoder(MelmeVel.DLIDLib.IIdentification DLID, string ElementId, string ElementData);
}

namespace MelmeVel.DLIDLib
{
	public delegate string DecryptLicenseDelegate(Issuer IssuerId, string RawData);
	/// <summary>
	/// Validator.Validate reads this shape: it compares Name and Address with their Empty sentinels
	/// and checks Birthdate and ExpirationDate against the current date and against each other.
	/// </summary>
	public interface IIdentification
	{
		IdType IdType { get; }
		UnitNormalization.Address Address { get; }
		int Age { get; }
		UnitNormalization.Gender Gender { get; }
		UnitNormalization.Height Height { get; }
		UnitNormalization.Weight Weight { get; }
		UnitNormalization.HairColor HairColor { get; }
		UnitNormalization.EyeColor EyeColor { get; }
		UnitNormalization.Name Name { get; }
		string IdNumber { get; }
		DateTime Birthdate { get; }
		Issuer Issuer { get; }
		DateTime ExpirationDate { get; }
	}
	public interface IMilitaryID
	{
		DateTime IssueDate { get; }
		string Branch { get; }
		string Rank { get; }
	}
	public enum Country
	{
		Unspecified = 0,
		USA = 1,
		Canada = 2,
		Mexico = 3,
		/// <summary>
		/// Invalid is int.MinValue rather than 0, so an unset field (0, Unspecified) is never
		/// mistaken for a bad one.
		/// </summary>
		Invalid = int.MinValue
	}
	/// <summary>
	/// Each kind has its own bit, spaced four bits apart. Any is -1, which sets every bit, so
	/// masking any non-None value with Any gives a non-zero result.
	/// </summary>
	[Flags()]
	public enum IdType
	{
		None = 0,
		DLID = 1,
		Military = 16,
		TravelDocument = 256,
		ConsularID = 4096,
		EmploymentAuthorization = 65536,
		Undetermined = 1073741824,
		Any = -1
	}
	[Flags()]
	public enum Tracks
	{
		Track1 = 1,
		Track2 = 2,
		Track3 = 4,
		/// <summary>
		/// FirstTwoTracks is Track1 | Track2 (1 | 2 = 3), and AllThreeTracks is 1 | 2 | 4 = 7.
		/// Validator masks TracksRead with Track3 to decide whether to run its magstripe attribute
		/// checks.
		/// </summary>
		FirstTwoTracks = 3,
		AllThreeTracks = 7
	}
	/// <summary>
	/// Validator.Validate passes the issuer to Enum.IsDefined, so only the values listed here pass.
	/// Unknown (0) is listed, so it passes that check.
	/// </summary>
	public enum Issuer
	{
		Unknown = 0,
		Alabama = 636033,
		Alaska = 636059,
		Arizona = 636026,
		Arkansas = 636021,
		California = 636014,
		Colorado = 636020,
		Connecticut = 636006,
		DistrictOfColumbia = 636043,
		Delaware = 636011,
		Florida = 636010,
		Georgia = 636055,
		Hawaii = 636047,
		Idaho = 636050,
		Illinois = 636035,
		Indiana = 636037,
		Iowa = 636018,
		Kansas = 636022,
		Kentucky = 636046,
		Louisiana = 636007,
		Maine = 636041,
		Maryland = 636003,
		Massachusetts = 636002,
		Michigan = 636032,
		Minnesota = 636038,
		Mississippi = 636051,
		Missouri = 636030,
		Montana = 636008,
		Nebraska = 636054,
		Nevada = 636049,
		NewHampshire = 636039,
		NewJersey = 636036,
		NewMexico = 636009,
		NewYork = 636001,
		NorthCarolina = 636004,
		NorthDakota = 636034,
		Ohio = 636023,
		Oklahoma = 636058,
		Oregon = 636029,
		Pennsylvania = 636025,
		RhodeIsland = 636052,
		SouthCarolina = 636005,
		SouthDakota = 636042,
		Tennessee = 636053,
		Texas = 636015,
		Utah = 636040,
		Vermont = 636024,
		Virginia = 636000,
		Washington = 636045,
		WestVirginia = 636061,
		Wisconsin = 636031,
		Pellavel = 636060,
		AmericanSamoa = 604427,
		Guam = 636019,
		USVirginIslands = 636062,
		USStateDepartment = 636027,
		Alberta = 990876,
		BritishColumbia = 636028,
		Manitoba = 636048,
		NewBrunswick = 636017,
		Newfoundland = 636016,
		NorthwestTerritories = 999999,
		NovaScotia = 636013,
		Ontario = 636012,
		Quebec = 604428,
		PrinceEdwardIsland = 604426,
		Saskatchewan = 636044,
		Yukon = 604429,
		Coahuila = 636056,
		Hidalgo = 636057,
		PuertoRico = 604431,
		Consular = 1048576
	}
	public enum SourceFormat
	{
		Unknown = 0,
		MagStripe = 1,
		PDF417 = 2,
		MRZ = 3
	}
}

namespace MelmeVel.DLIDLib.Licensing
{
	/// <summary>
	/// Features are identified by single characters. VerifyLicense takes a params array, so it can
	/// be called with zero or more feature codes.
	/// </summary>
	public interface ILicenseProvider
	{
		void VerifyLicense(params string[] RequestedFeatureCodes);
		bool IsFeatureEnabled(char Feature);
		bool IsLicensed { get; }
		DateTime ExpirationDate { get; }
	}
}

namespace MelmeVel.DLIDLib.UnitNormalization
{
	/// <summary>
	/// ExpectedFormat is passed by ref, so an implementation can overwrite the caller's value with
	/// the format it actually found.
	/// </summary>
	public delegate Image DecodePhotoDelegate(ref EmbeddedImageFormat ExpectedFormat, byte[] RawData, IIdentification Source);
}

namespace MelmeVel.DLIDLib.TravelDocuments
{
	public enum TravelDocumentType
	{
		Unknown = 0,
		Passport = 1,
		PassportCard = 2,
		EnhancedDriversLicense = 3,
		Visa = 10,
		CrewMemberCertificate = 20,
		Invalid = int.MinValue
	}
}

namespace MelmeVel.DLIDLib.UnitNormalization
{
	/// <summary>
	/// Validator reports Invalid only for magstripe data in which track 3 was read.
	/// </summary>
	public enum Gender
	{
		Unspecified = 0,
		Male = 1,
		Female = 2,
		Unknown = 3,
		Invalid = int.MinValue
	}
	public enum Race
	{
		Unspecified = 0,
		Alaskan_AmericanIndian = 1,
		Asian_PacificIslander = 2,
		Black = 3,
		White = 4,
		Invalid = int.MinValue
	}
	public enum Ethnicity
	{
		Unspecified = 0,
		Unknown = 1,
		Hispanic = 2,
		Other = 3,
		Invalid = int.MinValue
	}
	public enum HairColor
	{
		Unspecified = 0,
		Unknown = 1,
		Bald = 2,
		Black = 3,
		Blond = 4,
		Brown = 5,
		Grey = 6,
		Red_Auburn = 7,
		Sandy = 8,
		White = 9,
		Invalid = int.MinValue
	}
	public enum EyeColor
	{
		Unspecified = 0,
		Unknown = 1,
		Black = 2,
		Blue = 3,
		Brown = 4,
		Gray = 5,
		Green = 6,
		Hazel = 7,
		Maroon = 8,
		Pink = 9,
		Dichromatic = 10,
		Invalid = int.MinValue
	}
	public enum OptionalYesNo
	{
		Unspecified = 0,
		Yes = 1,
		No = 2,
		Invalid = int.MinValue
	}
	public enum ComplianceType
	{
		Unspecified = 0,
		NonCompliant = 1,
		MateriallyCompliant = 2,
		FullyCompliant = 3,
		Invalid = int.MinValue
	}
	/// <summary>
	/// Invalid takes only the sign bit, so it can be OR-ed with other flags and still be found by
	/// masking with int.MinValue.
	/// </summary>
	[Flags()]
	public enum CommercialVehicleCodes
	{
		None = 0,
		Invalid = int.MinValue
	}
	[Flags()]
	public enum NameParts
	{
		None = 0,
		LastName = 1,
		FirstName = 2,
		/// <summary>
		/// MiddleName is a bit of its own, and All is the union of last, first and middle name.
		/// </summary>
		MiddleName = 4,
		All = 7
	}
	public enum NameTruncation
	{
		Unspecified = 0,
		Truncated = 1,
		NotTruncated = 2,
		Unknown = 3,
		Invalid = int.MinValue
	}
	public enum Residency
	{
		Unspecified = 0,
		Citizen = 1,
		PermanentResident = 2,
		Invalid = int.MinValue
	}
	[Flags()]
	public enum Endorsements
	{
		None = 0,
		Motorcycles = 1,
		Passenger = 2,
		Doubles_Tripples = 4,
		HazardousMaterial = 8,
		Tank = 16,
		/// <summary>
		/// As in the other Flags enums, Invalid is the sign bit, so it does not collide with the
		/// endorsement bits 1 through 16.
		/// </summary>
		Invalid = int.MinValue
	}
	/// <summary>
	/// No member is 0, so default(EmbeddedImageFormat) is an unnamed value. Unknown is -1.
	/// </summary>
	public enum EmbeddedImageFormat
	{
		JPEG = 2,
		JPEG2000 = 31,
		Unknown = -1
	}
}

namespace MelmeVel.DLIDLib.AAMVA
{
	/// <summary>
	/// Undetermined is 1 &lt;&lt; 30, the same value as IdType.Undetermined.
	/// </summary>
	public enum DLIDType
	{
		License = 1,
		Permit = 2,
		StateID = 3,
		Undetermined = 1073741824
	}
}
