/*
 * Exposes the fields of a card read as up to three tracks, and derives identity values on demand
 * from whichever tracks the tracksRead flags mark as present. Most getters check the Track 3 bit
 * first and fall back to a neutral value (null, Unspecified, Undetermined or 255) when it is
 * absent. IdNumber builds the number from the Track 2 designator and remainder, rewrites two-digit
 * codes 01 to 26 as letters A to Z by issuer rule, and caches the result. AdjustExpirationDate
 * rewrites expirationDate by issuer rules that read birthdate, DLIDType and vehicle class codes,
 * so those must already be set when it runs.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using DriverLicense;

namespace MelmeVel.DLIDLib.AAMVA
{
	public sealed partial class DLID_Mag: DLID
	{
		/// <summary>
		/// Segments for tracks 1 to 3; each holds meaningful data only when its bit is set in
		/// tracksRead.
		/// </summary>
		internal HeaderSegment Track1;
		internal IssuerSegment Track2;
		internal PersonalSegment Track3;
		private Issuer issuer;
		/// <summary>
		/// Cache for IdNumber: it is null until the first call builds it, and every later call
		/// returns the stored value unchanged.
		/// </summary>
		private string idNumber;
		/// <summary>
		/// AdjustExpirationDate may rewrite this in place; DateTime.MinValue means no date and is
		/// left alone.
		/// </summary>
		private DateTime expirationDate;
		private DateTime birthdate;
		/// <summary>
		/// Bit flags for the tracks that were read; each track-dependent getter tests its bit
		/// before touching the matching segment field.
		/// </summary>
		private Tracks tracksRead;
		[SpecialName] private UnitNormalization.JurisdictionCodes vehicleClassCodes;
		[SpecialName] private UnitNormalization.JurisdictionCodes restrictionCodes;
		[SpecialName] private UnitNormalization.Height height;
		[SpecialName] private UnitNormalization.Name name;
		[SpecialName] private UnitNormalization.JurisdictionCodes endorsementCodes;
		[SpecialName] private UnitNormalization.Weight weight;
		[SpecialName] private UnitNormalization.Address address;

		public Tracks TracksRead
		{
			get
			{
				return tracksRead;
			}
		}

		public bool ChecksumInvalid
		{
			get
			{
				bool ChecksumInvalid;
				// Checks tracks in the order 1, 2, 3 and returns true on the first read track
				// whose LRC check failed. Tracks not flagged in tracksRead are never inspected, so
				// if no tracks were read the result is false.
				if ((tracksRead & Tracks.Track1) != 0 && ((DataElementSubfile)Track1).HasLrcError)
				{
					// There is a Track 1 and it fails checksum
					ChecksumInvalid = true;
				}
				else if ((tracksRead & Tracks.Track2) != 0 && ((DataElementSubfile)Track2).HasLrcError)
				{
					// There is a Track 2 and it fails checksum
					ChecksumInvalid = true;
				}
				else if ((tracksRead & Tracks.Track3) != 0 && ((DataElementSubfile)Track3).HasLrcError)
				{
					// There is a Track 3 and it fails checksum
					ChecksumInvalid = true;
				}
				else
				{
					// If passed all these checks, ChecksumInvalid is False
					ChecksumInvalid = false;
				}
				return ChecksumInvalid;
			}
		}

		public override Issuer Issuer
		{
			get
			{
				return issuer;
			}
		}

		public override string IdNumber
		{
			get
			{
				// letterNumber and secondLetterNumber receive the two-digit values parsed from
				// idNumber; a value of 1 to 26 is rewritten as letters A to Z via Chr(value + 64), so
				// 05 becomes "E".
				byte letterNumber = default;
				byte secondLetterNumber = default;
				// Built only once; later calls skip both switches. The first switch picks the raw
				// text and the second converts digit codes to letters by issuer.
				if (idNumber == null)
				{
					switch (issuer)
					{
						case Issuer.Iowa:
							idNumber = Track2.Designator;
							break;
						case Issuer.Alabama:
							idNumber = Track2.Designator;
							// Alabama leaves Remainder out of the number unless it parses as 1 to
							// 26, in which case it becomes a leading letter: Remainder 05 with
							// designator 1234567 gives E1234567.
							if (!string.IsNullOrEmpty(Track2.Remainder) && DateParsing.TryParseByte(Track2.Remainder, ref letterNumber) && letterNumber > 0 && letterNumber <= 26)
							{
								idNumber = Conversions.ToString(Strings.Chr(letterNumber + 64)) + idNumber;
							}
							break;
						default:
							idNumber = Track2.Designator + Track2.Remainder;
							break;
					}
					switch (issuer)
					{
						case Issuer.Arizona:
						case Issuer.California:
						case Issuer.Florida:
						case Issuer.Idaho:
						case Issuer.Illinois:
						case Issuer.Kansas:
						case Issuer.Massachusetts:
						case Issuer.NewJersey:
						case Issuer.WestVirginia:
						case Issuer.Wisconsin:
						case Issuer.Newfoundland:
						case Issuer.Ontario:
						case Issuer.Quebec:
							// The leading two digits become a letter, so 03123456 becomes C123456.
							// A value outside 1 to 26, or non-digits, leaves the number as is.
							if (DateParsing.TryParseByte(Strings.Left(idNumber, 2), ref letterNumber) && letterNumber > 0 && letterNumber <= 26)
							{
								idNumber = Conversions.ToString(Strings.Chr(letterNumber + 64)) + idNumber.Substring(2);
							}
							break;
						case Issuer.Maryland:
						case Issuer.Michigan:
						case Issuer.Minnesota:
							// The trailing two digits move to the front as a letter, so 12345619
							// becomes S123456.
							if (DateParsing.TryParseByte(Strings.Right(idNumber, 2), ref letterNumber) && letterNumber > 0 && letterNumber <= 26)
							{
								idNumber = Conversions.ToString(Strings.Chr(letterNumber + 64)) + Strings.Left(idNumber, idNumber.Length - 2);
							}
							break;
						// These issuers keep the raw designator plus remainder with no letter
						// conversion.
						case Issuer.Indiana:
						case Issuer.Maine:
						case Issuer.Montana:
						case Issuer.NewMexico:
						case Issuer.Oregon:
						case Issuer.Tennessee:
						case Issuer.Vermont:
							// Exceptions
							break;
						case Issuer.Ohio:
							// Both of the first two pairs must be valid before either is
							// converted, so 0102345678 becomes AB345678.
							if (DateParsing.TryParseByte(Strings.Left(idNumber, 2), ref letterNumber) && DateParsing.TryParseByte(idNumber.Substring(2, 2), ref secondLetterNumber) && letterNumber > 0 && letterNumber <= 26 && secondLetterNumber > 0 && secondLetterNumber <= 26)
							{
								idNumber = Conversions.ToString(Strings.Chr(letterNumber + 64)) + Conversions.ToString(Strings.Chr(secondLetterNumber + 64)) + idNumber.Substring(4);
							}
							break;
						case Issuer.NewHampshire:
							// Each position refers to the string after the earlier replacements
							// have shortened it, so 2, 3 and 4 convert three consecutive pairs:
							// 120102034 becomes 12ABC4.
							idNumber = ConvertDigitPairsToLetters(idNumber, 2, 3, 4);
							break;
						case Issuer.Iowa:
							// For Iowa numbers longer than nine characters, the pairs at index 3
							// and the shortened index 4 are converted. An 11-character result
							// whose characters at 3 and 4 are not numeric is then cut to its first
							// 9.
							if (idNumber.Length > 9)
							{
								idNumber = ConvertDigitPairsToLetters(idNumber, 3, 4);
							}
							if (idNumber.Length == 11 && !Versioned.IsNumeric(idNumber.Substring(3, 2)))
							{
								idNumber = Strings.Left(idNumber, 9);
							}
							break;
						case Issuer.Manitoba:
							// Manitoba replaces the number with the Track 3 reserved field when
							// that track was read; otherwise the designator plus remainder stands.
							if ((TracksRead & Tracks.Track3) != 0)
							{
								idNumber = Track3.Reserved;
							}
							break;
					}
				}
				return idNumber;
			}
		}

		/// <summary>
		/// Replaces the digit pair at each position in turn with the letter for 1 to 26, working on
		/// the already shortened string. If any pair is not a valid code, the untouched input is
		/// returned, so the conversion is all or nothing.
		/// </summary>
		private string ConvertDigitPairsToLetters(string value, params int[] positions)
		{
			byte number = default;
			string converted = value;
			foreach (int position in positions)
			{
				if (DateParsing.TryParseByte(converted.Substring(position, 2), ref number) && number > 0 & number < 27)
				{
					converted = converted.Remove(position, 2);
					converted = converted.Insert(position, Conversions.ToString(Strings.Chr(number + 64)));
				}
				else
				{
					return value;
				}
			}
			return converted;
		}

		public override DateTime ExpirationDate
		{
			get
			{
				return expirationDate;
			}
		}

		public override DateTime Birthdate
		{
			get
			{
				return birthdate;
			}
		}

		public override byte AAMVAVersion
		{
			get
			{
				byte AAMVAVersion;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					// There is a Track 3; take it from there
					if (char.IsDigit(Track3.FirstSymbol))
					{
						// A digit symbol maps to its own value, 0 to 9.
						AAMVAVersion = byte.Parse(Conversions.ToString(Track3.FirstSymbol));
					}
					else
					{
						byte asc = (byte)Strings.Asc(Track3.FirstSymbol);
						// Other symbols map by ASCII code: codes 32 to 95 are shifted up by 96, so
						// A (65) gives 161, and any other code gets its high bit set.
						if (asc >= 32 && asc <= 95)
						{
							// Low range
							AAMVAVersion = (byte)(asc + 96);
						}
						else
						{
							// High range
							AAMVAVersion = (byte)(asc | 128);
						}
					}
				}
				else
				{
					// No Track 3, can't determine AAMVAVersion
					AAMVAVersion = 255;
				}
				return AAMVAVersion;
			}
		}

		public override byte JurisdictionVersion
		{
			get
			{
				byte JurisdictionVersion;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					// There is a Track 3; take it from there
					if (char.IsDigit(Track3.SecondSymbol))
					{
						JurisdictionVersion = byte.Parse(Conversions.ToString(Track3.SecondSymbol));
					}
					else
					{
						// Uses the same mapping as AAMVAVersion, applied to the second symbol: a
						// digit gives its value, ASCII 32 to 95 adds 96, and other codes set bit
						// 128.
						byte asc = (byte)Strings.Asc(Track3.SecondSymbol);
						if (asc >= 32 && asc <= 95)
						{
							// Low range
							JurisdictionVersion = (byte)(asc + 96);
						}
						else
						{
							// High range
							JurisdictionVersion = (byte)(asc | 128);
						}
					}
				}
				else
				{
					// No Track 3, can't determine JurisdictionVersion
					JurisdictionVersion = 255;
				}
				return JurisdictionVersion;
			}
		}

		public override UnitNormalization.Gender Gender
		{
			get
			{
				UnitNormalization.Gender Gender;
				// Gender, HairColor and EyeColor each map a Track 3 code through AgeCalculator and
				// return Unspecified when Track 3 was not read.
				if ((tracksRead & Tracks.Track3) != 0)
				{
					Gender = AgeCalculator.ToGender(Track3.SexCode);
				}
				else
				{
					Gender = UnitNormalization.Gender.Unspecified;
				}
				return Gender;
			}
		}

		public override UnitNormalization.HairColor HairColor
		{
			get
			{
				UnitNormalization.HairColor HairColor;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					HairColor = AgeCalculator.ToHairColor(Track3.HairColorCode);
				}
				else
				{
					HairColor = UnitNormalization.HairColor.Unspecified;
				}
				return HairColor;
			}
		}

		public override UnitNormalization.EyeColor EyeColor
		{
			get
			{
				UnitNormalization.EyeColor EyeColor;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					EyeColor = AgeCalculator.ToEyeColor(Track3.EyeColorCode);
				}
				else
				{
					EyeColor = UnitNormalization.EyeColor.Unspecified;
				}
				return EyeColor;
			}
		}

		public string JurisdictionID
		{
			get
			{
				string JurisdictionID;
				// JurisdictionID, Reserved, ErrorCorrection and Security pass the raw Track 3 text
				// through, and return null when Track 3 was not read.
				if ((tracksRead & Tracks.Track3) != 0)
				{
					JurisdictionID = Track3.JurisdictionID;
				}
				else
				{
					JurisdictionID = null;
				}
				return JurisdictionID;
			}
		}

		public string Reserved
		{
			get
			{
				string Reserved;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					Reserved = Track3.Reserved;
				}
				else
				{
					Reserved = null;
				}
				return Reserved;
			}
		}

		public string ErrorCorrection
		{
			get
			{
				string ErrorCorrection;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					ErrorCorrection = Track3.ErrorCorrection;
				}
				else
				{
					ErrorCorrection = null;
				}
				return ErrorCorrection;
			}
		}

		public string Security
		{
			get
			{
				string Security;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					Security = Track3.Security;
				}
				else
				{
					Security = null;
				}
				return Security;
			}
		}

		public DateTime? IssueDate
		{
			get
			{
				DateTime? IssueDate = default;
				if ((tracksRead & Tracks.Track3) != 0 && !string.IsNullOrEmpty(Track3.IssueDateText))
				{
					try
					{
						// Expects exactly eight digits in year, month, day order; the null
						// provider means the current culture is used.
						IssueDate = DateTime.ParseExact(Track3.IssueDateText, "yyyyMMdd", null);
					}
					catch (Exception ex)
					{
						// Any parse failure is swallowed and reported as null, after the Visual
						// Basic error state is recorded and cleared.
						ProjectData.SetProjectError(ex);
						IssueDate = default;
						ProjectData.ClearProjectError();
					}
				}
				return IssueDate;
			}
		}

		public override DLIDType DLIDType
		{
			get
			{
				DLIDType DLIDType;
				if ((tracksRead & Tracks.Track3) != 0)
				{
					// Reading IdNumber here builds and caches it if it has not been built yet.
					// Alabama numbers that begin with STA are state IDs whatever their vehicle
					// class.
					if (issuer == Issuer.Alabama && IdNumber.StartsWith("STA"))
					{
						DLIDType = DLIDType.StateID;
					}
					else if (!string.IsNullOrEmpty(JurisdictionVehicleClass.Codes))
					{
						// Default
						DLIDType = DLIDType.License;
					}
					else
					{
						// Track 3 present but no vehicle class codes counts as a state ID.
						DLIDType = DLIDType.StateID;
					}
				}
				else
				{
					DLIDType = DLIDType.Undetermined;
				}
				return DLIDType;
			}
		}


		/// <summary>
		/// Normalizes expirationDate by issuer. adjusted starts at DateTime.MinValue as a marker: a
		/// branch that sets it directly wins, while a branch that only changes setDay gets a date
		/// rebuilt from year, month and setDay. A branch that does neither, such as Kansas without
		/// CDL, keeps the day unchanged.
		/// </summary>
		private void AdjustExpirationDate()
		{
			DateTime adjusted = default;
			int year = expirationDate.Year;
			int setMonth = expirationDate.Month;
			int setDay = expirationDate.Day;
			if (DateTime.Compare(expirationDate, DateTime.MinValue) != 0)
			{
				switch (issuer)
				{
					case Issuer.Alabama:
						switch (DLIDType)
						{
							case DLIDType.License:
								setDay = DateTime.DaysInMonth(year, setMonth);
								break;
							case DLIDType.Permit:
								// Uses the day after the birth day, held to the month's length, so
								// a birthday on the 30th in a 30-day month stays on the 30th.
								setDay = DateAndTime.Day(birthdate) + 1;
								break;
						}
						break;
					case Issuer.Hawaii:
						// Uses the day before the birth day in the expiration month. In a 28-day
						// month with a birthday on the 31st, the day is first held to the 28th and
						// then gives the 27th.
						adjusted = BirthDayInExpirationMonth().AddDays(-1.0);
						break;
					case Issuer.Pennsylvania:
						if (DLIDType == DLIDType.StateID)
						{
							adjusted = LastDayOfExpirationMonth();
						}
						else
						{
							adjusted = BirthDayInExpirationMonth().AddDays(-1.0);
						}
						break;
					case Issuer.Kansas:
					case Issuer.Kentucky:
						// Kansas and Kentucky move the date only when the class codes contain CDL;
						// otherwise the date keeps its day.
						if (JurisdictionVehicleClass.Codes.Contains("CDL"))
						{
							adjusted = BirthDayInExpirationMonth().AddDays(1.0);
						}
						break;
					case Issuer.Massachusetts:
						if (DLIDType == DLIDType.StateID)
						{
							// Massachusetts state IDs get DateTime.MaxValue in place of the
							// encoded date; other document types keep their day.
							adjusted = DateTime.MaxValue;
						}
						break;
					case Issuer.Oklahoma:
						adjusted = LastDayOfExpirationMonth();
						break;
					case Issuer.NewMexico:
					case Issuer.NewJersey:
						adjusted = LastDayOfExpirationMonth();
						break;
					case Issuer.Manitoba:
						adjusted = BirthDayInExpirationMonth().AddDays(-1.0);
						break;
						// Last day of birth month
					case Issuer.Maryland:
					case Issuer.SouthCarolina:
					case Issuer.Connecticut:
					case Issuer.Louisiana:
					case Issuer.Montana:
					case Issuer.Florida:
					case Issuer.Ontario:
					case Issuer.NovaScotia:
					case Issuer.California:
					case Issuer.Texas:
					case Issuer.Newfoundland:
					case Issuer.NewBrunswick:
					case Issuer.Iowa:
					case Issuer.Guam:
					case Issuer.Colorado:
					case Issuer.Arkansas:
					case Issuer.Ohio:
					case Issuer.Vermont:
					case Issuer.Arizona:
					case Issuer.BritishColumbia:
					case Issuer.Oregon:
					case Issuer.Missouri:
					case Issuer.Wisconsin:
					case Issuer.Michigan:
					case Issuer.NorthDakota:
					case Issuer.Illinois:
					case Issuer.Indiana:
					case Issuer.NewHampshire:
					case Issuer.Utah:
					case Issuer.Maine:
					case Issuer.SouthDakota:
					case Issuer.DistrictOfColumbia:
					case Issuer.Saskatchewan:
					case Issuer.Washington:
					case Issuer.Nevada:
					case Issuer.Mississippi:
					case Issuer.RhodeIsland:
					case Issuer.Tennessee:
					case Issuer.Nebraska:
					case Issuer.Georgia:
					case Issuer.Coahuila:
					case Issuer.Hidalgo:
					// All other issuers, listed or not, use the birth day within the expiration
					// month.
					default:
						setDay = DateAndTime.Day(birthdate);
						break;
				}
				if (DateTime.Compare(adjusted, DateTime.MinValue) == 0)
				{
					// Clamps setDay, so a birth day of 31 in a 30-day month becomes 30 instead of
					// throwing.
					setDay = Math.Min(setDay, DateTime.DaysInMonth(year, setMonth));
					adjusted = new DateTime(year, setMonth, setDay);
				}

				// Add time portion
				adjusted = adjusted.Add(expirationDate.TimeOfDay);
				// The original time of day is reapplied to whichever date was chosen before the
				// result is written back.
				if (DateTime.Compare(adjusted, expirationDate) != 0)
				{
					expirationDate = adjusted;
				}
			}
		}

		/// <summary>
		/// Returns the birth day in the expiration month, held to that month's last day.
		/// </summary>
		private DateTime BirthDayInExpirationMonth()
		{
			return new DateTime(expirationDate.Year, expirationDate.Month, Math.Min(DateAndTime.Day(birthdate), DateTime.DaysInMonth(expirationDate.Year, expirationDate.Month)));
		}

		private DateTime LastDayOfExpirationMonth()
		{
			return new DateTime(expirationDate.Year, expirationDate.Month, DateTime.DaysInMonth(expirationDate.Year, expirationDate.Month));
		}

		public override string ToString()
		{
			// The format text joins the runtime type name with a resource string. The fourth
			// argument is IdType only when Track 3 was read, and another resource string
			// otherwise.
			string format = Versioned.TypeName(this) + EmbeddedResources.GetString(2599);
			string result;
			if ((tracksRead & Tracks.Track3) != 0)
			{
				result = string.Format(LicensingModule.Culture, format, this.Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString(), this.IdType.ToString());
			}
			else
			{
				result = string.Format(LicensingModule.Culture, format, this.Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString(), EmbeddedResources.GetString(2694));
			}
			return result;
		}
	}
}
