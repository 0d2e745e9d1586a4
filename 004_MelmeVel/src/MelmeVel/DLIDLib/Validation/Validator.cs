/*
 * Checks a parsed identification for implausible or inconsistent data and records each finding as
 * SuspectData. Validate first runs checks that apply to any IIdentification. It then dispatches on
 * the runtime type: magstripe data gets one check, while PDF data passes through a chain that goes
 * from DLID_PDF to PDF1 or PDF2 and then on to PDF3, PDF4 and PDF5. Every check raises a shared
 * Validity through Escalate, which only ever moves it upward. Validator's public methods call
 * EnsureLicensed, which throws unless the static constructor found feature 'V' or 'E' enabled. The
 * final list and level are packed into a ValidationResult.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Licensing;
using DriverLicense;

namespace MelmeVel.DLIDLib.Validation
{
	/// <summary>
	/// Built only inside this assembly. The constructor copies the findings into its own list, so
	/// later changes to the caller's list do not reach it.
	/// </summary>
	public class ValidationResult
	{
		private Validity result;
		private List<SuspectData> suspicions;
		private int age;
		internal ValidationResult(IIdentification DLID, Validity Result, List<SuspectData> Data)
		{
			suspicions = new List<SuspectData>();
			result = Result;
			suspicions.AddRange(Data);
			// The age is computed once, from Birthdate and today's date at construction, and is
			// not recomputed when AgeWhenIssued is read.
			age = AgeCalculator.CalculateAge(DLID.Birthdate, DateAndTime.Now.Date);
		}
		public Validity Validity
		{
			get
			{
				return result;
			}
		}
		public int AgeWhenIssued
		{
			get
			{
				return age;
			}
		}
		public System.Collections.ObjectModel.ReadOnlyCollection<SuspectData> Suspicions
		{
			get
			{
				// Each call returns a new read-only wrapper over the same internal list.
				return suspicions.AsReadOnly();
			}
		}
		public override string ToString()
		{
			return string.Format(LicensingModule.Culture, EmbeddedResources.hz(19670), Validity.ToString(), Suspicions.Count);
		}
	}

	public sealed partial class Validator
	{
		private static bool licensed;
		/// <summary>
		/// Runs once per application domain, so a license change made afterwards is not seen. The
		/// flag stays false unless feature 'V' or 'E' is enabled.
		/// </summary>
		static Validator()
		{
			if (LicensingModule.License.IsFeatureEnabled('V') || LicensingModule.License.IsFeatureEnabled('E'))
			{
				licensed = true;
			}
		}

		internal static bool Licensed
		{
			get
			{
				return licensed;
			}
		}

		public static ValidationResult Validate(IIdentification DLID)
		{
			// Starts at default(Validity). Escalate keeps the greater value on each call, so the
			// result ends as the highest level that any check reached.
			Validity result = default(Validity);
			List<SuspectData> data = new List<SuspectData>();
			EnsureLicensed();
			ValidationResult validationResult;
			string calculatedIdNum;
			IdNumberConsistency consistency;
			IIdentification id = DLID;
			if (!Enum.IsDefined(typeof(Issuer), id.Issuer))
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19773)));
				Escalate(ref result, Validity.Invalid);
			}
			if (string.IsNullOrEmpty(id.IdNumber) == true)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19818)));
				Escalate(ref result, Validity.Invalid);
			}
			if (id.Name == Name.Empty)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19873)));
				Escalate(ref result, Validity.Invalid);
			}
			// A missing address is accepted without comment for Illinois and is Suspect for every
			// other issuer.
			if (id.Address == Address.Empty)
			{
				if (id.Issuer != Issuer.Illinois)
				{
					data.Add(new SuspectData(EmbeddedResources.hz(19904)));
					Escalate(ref result, Validity.Suspect);
				}
			}
			if (DateTime.Compare(id.Birthdate, DateAndTime.Now) > 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19941)));
				Escalate(ref result, Validity.Invalid);
			}
			if (DateTime.Compare(id.Birthdate, DLID.ExpirationDate) > 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19994)));
				Escalate(ref result, Validity.Invalid);
			}
			// Flags a holder younger than 16, for example one who turns 16 tomorrow.
			if (DateTime.Compare(id.Birthdate, DateAndTime.Now.AddYears(-16)) > 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20049)));
				Escalate(ref result, Validity.Suspect);
			}
			// This check and the two expiration checks below only record a finding; they do not
			// change the validity level.
			if (DateTime.Compare(id.Birthdate, DateAndTime.Now.AddYears(-100).Date) < 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20096)));
			}
			if (DateTime.Compare(id.ExpirationDate, new DateTime(2000, 1, 1)) < 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20153)));
			}
			if (DateTime.Compare(id.ExpirationDate, DateAndTime.Now.AddYears(35).Date) > 0)
			{
				// An expiration of exactly DateTime.MaxValue is exempt from the "too far ahead"
				// finding.
				if (DateTime.Compare(id.ExpirationDate, DateTime.MaxValue) != 0)
				{
					data.Add(new SuspectData(EmbeddedResources.hz(20198)));
				}
			}
			DLID_Mag mag = DLID as DLID_Mag;
			if (mag != null)
			{
				// The attribute checks below run only for magstripe data in which track 3 was
				// read.
				if ((mag.TracksRead & Tracks.Track3) != 0)
				{
					if (mag.DLIDType == DLIDType.License)
					{
						if (string.IsNullOrEmpty(((global::MelmeVel.DLIDLib.AAMVA.DLID)DLID).JurisdictionVehicleClass.Codes) == true)
						{
							data.Add(new SuspectData(EmbeddedResources.hz(20265)));
						}
					}
					if (id.Gender == Gender.Invalid)
					{
						data.Add(new SuspectData(EmbeddedResources.hz(20296)));
					}
					if (id.Height != Height.Empty)
					{
						if (id.Height == Height.Invalid)
						{
							data.Add(new SuspectData(EmbeddedResources.hz(20333)));
						}
						else
						{
							// The accepted range is 140 to 214 cm inclusive: 139 is flagged and
							// 140 is not. Neither bound escalates the result.
							if (id.Height.Cm < 140)
							{
								data.Add(new SuspectData(EmbeddedResources.hz(20370) + id.Height.ToString()));
							}
							if (id.Height.Cm > 214)
							{
								data.Add(new SuspectData(EmbeddedResources.hz(20417) + id.Height.ToString()));
							}
						}
					}
					if (id.Weight != Weight.Empty)
					{
						if (id.Weight == Weight.Invalid)
						{
							data.Add(new SuspectData(EmbeddedResources.hz(20464)));
						}
						else
						{
							// Weight ranges outside 0 through 9 are recorded but not escalated.
							if (id.Weight.Range < 0)
							{
								data.Add(new SuspectData(EmbeddedResources.hz(20501)));
							}
							if ((int)id.Weight.Range > 9)
							{
								data.Add(new SuspectData(EmbeddedResources.hz(20538)));
							}
						}
					}
				}
			}
			// CheckIdNumConsistency fills this value only when it finds a calculator. It is
			// reported next to the ID number that was read.
			calculatedIdNum = null;
			consistency = CheckIdNumConsistency(DLID, ref calculatedIdNum);
			// Only NotConsistent escalates. IdNumberNotCoded and CodingSchemeUnknown add no
			// finding.
			if (consistency == IdNumberConsistency.NotConsistent)
			{
				data.Add(new SuspectData((SuspicionCode)34603010, new object[] {calculatedIdNum, id.IdNumber}));
				Escalate(ref result, Validity.Suspect);
			}
			id = null;
			// Types other than DLID_Mag and DLID_PDF get no format checks.
			if (DLID is DLID_Mag)
				Escalate(ref result, ValidateFormat((DLID_Mag)DLID, data));
			else if (DLID is DLID_PDF)
				Escalate(ref result, ValidateFormat((DLID_PDF)DLID, data));
			validationResult = new ValidationResult(DLID, result, data);
			return validationResult;
		}

		public static CounterfeitReasons IsCounterfeit(IIdentification ID)
		{
			EnsureLicensed();
			return CounterfeitChecker.IsCounterfeit(ID);
		}

		/// <summary>
		/// Same check as the overload below, with the calculated number discarded.
		/// </summary>
		public static IdNumberConsistency CheckIdNumConsistency(IIdentification DLID)
		{
			IdNumberConsistency consistency;
			IIdentification id = DLID;
			string calculatedIdNum = null;
			consistency = CheckIdNumConsistency(id, ref calculatedIdNum);
			return consistency;
		}

		/// <summary>
		/// Outcomes: anything that is not an AAMVA DLID gives CodingSchemeUnknown; no calculator
		/// for the issuer gives IdNumberNotCoded; an IssuerRuleException gives CodingSchemeUnknown;
		/// any other exception gives NotConsistent. EnsureLicensed runs before the try, so its
		/// LicensingException reaches the caller instead of being caught here.
		/// </summary>
		public static IdNumberConsistency CheckIdNumConsistency(IIdentification DLID, ref string CalculatedIdNum)
		{
			IdNumberConsistency functionReturnValue;
			IdNumberBase calculator = null;
			EnsureLicensed();
			try
			{
				if (DLID is global::MelmeVel.DLIDLib.AAMVA.DLID)
				{
					calculator = IdNumberBase.FromDLID((global::MelmeVel.DLIDLib.AAMVA.DLID)DLID);
					if (calculator != null)
					{
						CalculatedIdNum = calculator.Number;
						if (calculator.IsConsistentWith(DLID.IdNumber))
						{
							functionReturnValue = IdNumberConsistency.Consistent;
						}
						else
						{
							functionReturnValue = IdNumberConsistency.NotConsistent;
						}
					}
					else
					{
						functionReturnValue = IdNumberConsistency.IdNumberNotCoded;
					}
				}
				else
				{
					functionReturnValue = IdNumberConsistency.CodingSchemeUnknown;
				}
			}
			catch (IssuerRuleException)
			{
				functionReturnValue = IdNumberConsistency.CodingSchemeUnknown;
			}
			catch (Exception)
			{
				functionReturnValue = IdNumberConsistency.NotConsistent;
			}
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_Mag DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DLID_Mag magDLID = DLID;
			if (magDLID.Address == Address.Empty)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(19904)));
				Escalate(ref result, Validity.Suspect);
			}
			magDLID = null;
			functionReturnValue = result;
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_PDF DLID, List<SuspectData> data)
		{
			Validity result = default(Validity);
			// Any non-zero counterfeit reason raises the level to KnownCounterfeit. IsCounterfeit
			// repeats the license check.
			if (IsCounterfeit(DLID) != 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(12971), SuspicionLevel.High, SuspicionType.KnownCounterfeit, RecommendedActions.Confiscate));
				Escalate(ref result, Validity.KnownCounterfeit);
			}
			// An issue date after today is Invalid. One before the fixed cutoff is Suspect.
			if (DLID.IssueDate.HasValue)
			{
				if (DateTime.Compare(DLID.IssueDate.Value, DateAndTime.Now.Date) > 0)
				{
					data.Add(new SuspectData(EmbeddedResources.hz(20577), SuspicionLevel.High, SuspicionType.NonsenseData, RecommendedActions.VisuallyInspectAndCompare));
					Escalate(ref result, Validity.Invalid);
				}
				else
				{
					if (DateTime.Compare(DLID.IssueDate.Value, new DateTime(1996, 1, 1)) < 0)
					{
						data.Add(new SuspectData(EmbeddedResources.hz(20618), (SuspicionLevel)536870912, (SuspicionType)16777216, (RecommendedActions)1048576, new object[] {DLID.IssueDate.Value.ToShortDateString()}));
						Escalate(ref result, Validity.Suspect);
					}
				}
			}
			// This check is independent of the one above, so a future issue date that also falls
			// after expiration adds both findings.
			if (DLID.IssueDate.HasValue && DateTime.Compare(DLID.IssueDate.Value, DLID.ExpirationDate) > 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20667), SuspicionLevel.High, SuspicionType.NonsenseData, RecommendedActions.VisuallyInspectAndCompare));
				Escalate(ref result, Validity.Invalid);
			}
			// Each step casts with `as` and runs the next level only on a match, so a deeper PDF
			// type collects the checks of every level before it.
			DLID_PDF1 pdf1 = DLID as DLID_PDF1;
			if (pdf1 != null)
				Escalate(ref result, ValidateFormat(pdf1, data));
			else { DLID_PDF2 pdf2 = DLID as DLID_PDF2; if (pdf2 != null)
					Escalate(ref result, ValidateFormat(pdf2, data)); }
			return result;
		}

		/// <summary>
		/// Adds no checks and always returns default(Validity).
		/// </summary>
		private static Validity ValidateFormat(DLID_PDF1 DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DLID_PDF1 pdfDLID = DLID;
			pdfDLID = null;
			functionReturnValue = result;
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_PDF2 DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DLID_PDF2 pdfDLID = DLID;
			// A set sign bit marks the value as Invalid, the same int.MinValue convention the
			// Flags enums use.
			if (((int)pdfDLID.StandardVehicleClass & int.MinValue) != 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20726), (SuspicionLevel)0, (SuspicionType)16777216, (RecommendedActions)1048576, new object[] {pdfDLID.StandardVehicleClass.ToString()}));
				Escalate(ref result, Validity.Suspect);
			}
			if (((int)pdfDLID.StandardEndorsements & int.MinValue) != 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20805), (SuspicionLevel)0, (SuspicionType)16777216, (RecommendedActions)1048576, new object[] {pdfDLID.StandardEndorsements.ToString()}));
				Escalate(ref result, Validity.Suspect);
			}
			if (((int)pdfDLID.StandardRestrictions & int.MinValue) != 0)
			{
				data.Add(new SuspectData(EmbeddedResources.hz(20880), (SuspicionLevel)0, (SuspicionType)16777216, (RecommendedActions)1048576, new object[] {pdfDLID.StandardRestrictions.ToString()}));
				Escalate(ref result, Validity.Suspect);
			}
			pdfDLID = null;
			DLID_PDF3 pdf3 = DLID as DLID_PDF3;
			if (pdf3 != null)
				Escalate(ref result, ValidateFormat(pdf3, data));
			functionReturnValue = result;
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_PDF3 DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DLID_PDF4 pdfDLID = DLID as DLID_PDF4;
			if (pdfDLID != null)
				Escalate(ref result, ValidateFormat(pdfDLID, data));
			functionReturnValue = result;
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_PDF4 DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DLID_PDF5 pdfDLID = DLID as DLID_PDF5;
			if (pdfDLID != null)
				Escalate(ref result, ValidateFormat(pdfDLID, data));
			functionReturnValue = result;
			return functionReturnValue;
		}

		private static Validity ValidateFormat(DLID_PDF5 DLID, List<SuspectData> data)
		{
			Validity result = default(Validity), functionReturnValue;
			DateTime? verifiedDate;
			// The indexer returns the date on which each age was verified, or null if it was not
			// recorded. A recorded date must equal Birthdate.AddYears(age) exactly, including time
			// of day, or the result is raised to Suspect.
			int[] ageChecks = new int[] {18, 19, 21};
			foreach (int ageCheckAge in ageChecks)
			{
				verifiedDate = DLID[ageCheckAge];
				if (verifiedDate.HasValue)
				{
					DateTime birthdate = DLID.Birthdate;
					//Birthdate at ageCheckAge and Date Age was verfied should be on the same day
					if (DateTime.Compare(birthdate.AddYears(ageCheckAge), verifiedDate.Value) != 0)
					{
						data.Add(new SuspectData(EmbeddedResources.hz(20955), (SuspicionLevel)536870912, (SuspicionType)0, (RecommendedActions)1048576, new object[] {ageCheckAge, verifiedDate.Value.ToShortDateString()}));
						Escalate(ref result, Validity.Suspect);
					}
				}
			}
			functionReturnValue = result;
			return functionReturnValue;
		}

		/// <summary>
		/// Keeps the greater of the two values, so the ranking depends on the numeric order of the
		/// Validity members. Escalate never lowers a level.
		/// </summary>
		private static void Escalate(ref Validity ResultToOverwrite, Validity AnticipatedResult)
		{
			if (AnticipatedResult > ResultToOverwrite)
				ResultToOverwrite = AnticipatedResult;
		}

		/// <summary>
		/// Throws a LicensingException whose message includes the product name. It is placed at the
		/// start of each public entry point, before any work is done.
		/// </summary>
		internal static void EnsureLicensed()
		{
			if (licensed == false)
				throw new LicensingException(string.Format(EmbeddedResources.hz(21060), LicensingModule.ProductName()));
		}
	}
}
