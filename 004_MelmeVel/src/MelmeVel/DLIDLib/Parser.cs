/*
 * Parses a raw identification string from a magnetic stripe, a PDF417 barcode or a
 * machine-readable zone into an IIdentification, then applies process-wide acceptance rules to the
 * result. Parse first checks the license and the input, then picks a concrete document class by
 * the declared SourceFormat or by testing prefixes, lengths and character content. A parsed result
 * then goes through a future-issue-date check, an ID-type filter and an optional counterfeit
 * check, any of which can throw. TryParse wraps Parse and turns four exception types into a false
 * return. All settings are static, so they apply to every caller in the process.
 */
using System;
using System.Runtime.CompilerServices;
using System.Web.Security;
using App;
using MelmeVel;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Canada;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.GhostImaging;
using MelmeVel.DLIDLib.Immigration;
using MelmeVel.DLIDLib.Licensing;
using MelmeVel.DLIDLib.Military;
using MelmeVel.DLIDLib.Other;
using MelmeVel.DLIDLib.Reporting;
using MelmeVel.DLIDLib.TravelDocuments;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.Validation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
namespace MelmeVel.DLIDLib
{
    public sealed class Parser
    {
        public Parser()
        {
        }
        
        /// <summary>
        /// Read by every Parse call; it is only switched on through ExceptionOnCounterfeit, whose
        /// setter runs a license check first.
        /// </summary>
        private static Boolean m_ExceptionOnCounterfeit = false;
        /// <summary>
        /// Flags mask that Parse ANDs with each result's IdType; the default, Any, lets results
        /// through unless changed.
        /// </summary>
        private static IdType m_AcceptableIDTypes = IdType.Any;

        public static System.Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public static LicenseInfo License
        {
            get { return SharedState.License; }
        }

        /// <summary>
        /// Forwards to a static slot on FieldProtector, so a handler set here is shared by every
        /// parse in the process.
        /// </summary>
        public static DecryptLicenseDelegate DecryptLicenseHandler
        {
            get { return FieldProtector.DecryptLicenseHandler; }
            set { FieldProtector.DecryptLicenseHandler = value; }
        }

        internal static ElementDecoder ParserCallback
        {
            get { return FieldProtector.Decoder; }
            set { FieldProtector.Decoder = value; }
        }

        /// <summary>
        /// Forwards to Photo.FallbackDecoder; like the other handlers it is process-wide static
        /// state.
        /// </summary>
        public static DecodePhotoDelegate DecodePhotoHandler
        {
            get { return Photo.FallbackDecoder; }
            set { Photo.FallbackDecoder = value; }
        }

        public static IdType AcceptableIDTypes
        {
            get { return m_AcceptableIDTypes; }
            set { m_AcceptableIDTypes = value; }
        }

        public static bool ExceptionOnCounterfeit
        {
            get { return m_ExceptionOnCounterfeit; }
            set
            {
                // Only turning the check on requires a license; false is stored without any check.
                if (value)
                {
                    Validator.EnsureLicensed();
                }
                m_ExceptionOnCounterfeit = value;
            }
        }

        public static IIdentification Parse(string RawData)
        {
            return Parse(RawData, SourceFormat.Unknown);
        }

        /// <summary>
        /// Resolution order matters: within a format, the first matching branch wins and later
        /// branches are never tried. A null result from every branch becomes an
        /// InvalidFormatException, and a FormatException raised while parsing is rethrown as
        /// ParseException with the original as its inner exception.
        /// </summary>
        public static IIdentification Parse(string RawData, SourceFormat SourceFormat)
        {
            // The license is verified before the input is examined at all.
            EnsureLicense();
            if (RawData == null)
            {
                throw new ArgumentNullException(StringTable.Get(1882), StringTable.Get(12701));
            }
            // The 21-character minimum also guarantees that RawData[0] and RawData[1] exist for
            // the index checks and HasMagStripeStart below.
            if (RawData.Length < 21)
            {
                throw new InvalidFormatException(StringTable.Get(12752));
            }

            IIdentification result = null;
            try
            {
                switch (SourceFormat)
                {
                    case SourceFormat.MagStripe:
                        result = new DLID_Mag(RawData);
                        break;

                    case SourceFormat.PDF417:
                        if (RawData[0].ToString() == StringTable.Get(2418))
                        {
                            result = DLID_PDF.Create(RawData);
                        }
                        else if (RawData.StartsWith(StringTable.Get(4319)))
                        {
                            result = MilitaryID_Teslin.Parse(RawData);
                        }
                        else if ((RawData.Length == 88 || RawData.Length == 89) && IsMissingOrTrailing(RawData, StringTable.Get(2708)))
                        {
                            result = new MilitaryID_CAC(RawData);
                        }
                        else if (RawData.Length <= 204 && IsPrintableAscii(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        else if (RawData.Length == 220)
                        {
                            result = new PuertoRico(RawData);
                        }
                        else
                        {
                            // Last resort: a default Issuer means none was detected, so result
                            // stays null and the InvalidFormatException below is thrown.
                            Issuer issuer = FieldProtector.DetectIssuer(RawData);
                            if (issuer != default(Issuer))
                            {
                                RawData = FieldProtector.Unprotect(RawData, issuer);
                                result = DLID_PDF.Create(RawData);
                            }
                        }
                        break;

                    case SourceFormat.MRZ:
                        // A 92-character zone starting with either excluded prefix matches neither
                        // branch, leaves result null and ends in InvalidFormatException.
                        if (RawData.Length == 92)
                        {
                            if (RawData.StartsWith(StringTable.Get(8966)))
                            {
                                result = new EAD_MRZ(RawData);
                            }
                            else if (!RawData.StartsWith(StringTable.Get(12823)) && !RawData.StartsWith(StringTable.Get(12828)))
                            {
                                result = new TravelDocument_TD1(RawData);
                            }
                        }
                        else
                        {
                            result = TravelDocument.CreateFromMrz(RawData);
                        }
                        break;

                    // Example of order: a 77-character printable string that fails every earlier
                    // test becomes TravelDocument_TD2, because the length-77 test runs before the
                    // printable-ASCII test.
                    case SourceFormat.Unknown:
                        if (RawData[0].ToString() == StringTable.Get(2418))
                        {
                            result = DLID_PDF.Create(RawData);
                        }
                        else if (RawData.StartsWith(StringTable.Get(4319)))
                        {
                            if (RawData.Length == 92)
                            {
                                result = new TravelDocument_FENRELIA(RawData);
                            }
                            else
                            {
                                result = MilitaryID_Teslin.Parse(RawData);
                            }
                        }
                        else if (RawData.Length == 92)
                        {
                            if (RawData.StartsWith(StringTable.Get(8966)))
                            {
                                result = new EAD_MRZ(RawData);
                            }
                            else if (!RawData.StartsWith(StringTable.Get(12823)) && !RawData.StartsWith(StringTable.Get(12828)))
                            {
                                result = new TravelDocument_TD1(RawData);
                            }
                        }
                        else if (HasMagStripeStart(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        else if (RawData.Length == 88 || RawData.Length == 89)
                        {
                            if (IsMissingOrTrailing(RawData, StringTable.Get(2708)))
                            {
                                result = new MilitaryID_CAC(RawData);
                            }
                            else if (RawData.StartsWith(StringTable.Get(5764)))
                            {
                                result = new TravelDocument_MRP(RawData);
                            }
                            else if (RawData.StartsWith(StringTable.Get(5767)))
                            {
                                result = new TravelDocument_MRVA(RawData);
                            }
                        }
                        else if (RawData.Length == 73)
                        {
                            result = new TravelDocument_MRVB(RawData);
                        }
                        else if (RawData.Length == 77)
                        {
                            result = new TravelDocument_TD2(RawData);
                        }
                        else if (RawData.Length <= 204 && IsPrintableAscii(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        else if (RawData.Length == 220)
                        {
                            result = new PuertoRico(RawData);
                        }
                        else
                        {
                            Issuer issuer = FieldProtector.DetectIssuer(RawData);
                            if (issuer != default(Issuer))
                            {
                                RawData = FieldProtector.Unprotect(RawData, issuer);
                                result = DLID_PDF.Create(RawData);
                            }
                        }
                        break;

                    default:
                        throw new ArgumentException(StringTable.Get(12833));
                }

                if (result == null)
                {
                    throw new InvalidFormatException(string.Format(StringTable.Get(12896), SourceFormat.ToString()));
                }
            }
            catch (FormatException ex)
            {
                throw new ParseException(ex.Message, ex);
            }

            // The issue-date check runs only when the license carries an expiration date later
            // than DateTime.MinValue. Only the PDF, magnetic-stripe and military types are tested;
            // other result types skip it.
            if (DateTime.Compare(SharedState.License.ExpirationDate, DateTime.MinValue) > 0)
            {
                bool issuedInFuture = false;
                DLID_PDF pdf = result as DLID_PDF;
                if (pdf != null)
                {
                    if (pdf.IssueDate.HasValue && pdf.IssueDate.Value > DateTime.Now)
                    {
                        issuedInFuture = true;
                    }
                }
                else
                {
                    DLID_Mag mag = result as DLID_Mag;
                    if (mag != null)
                    {
                        if (mag.IssueDate.HasValue && mag.IssueDate.Value > DateTime.Now)
                        {
                            issuedInFuture = true;
                        }
                    }
                    else if (result is IMilitaryID)
                    {
                        IMilitaryID military = (IMilitaryID)result;
                        if (DateTime.Compare(military.IssueDate, DateTime.Now) > 0)
                        {
                            issuedInFuture = true;
                        }
                    }
                }
                if (issuedInFuture)
                {
                    throw new LicensingException(StringTable.Get(1595));
                }
            }

            // Example: if AcceptableIDTypes has no bit in common with result.IdType, the AND is 0
            // and the parsed result is rejected. This runs after the date check and before the
            // counterfeit check.
            if ((result.IdType & m_AcceptableIDTypes) == 0)
            {
                throw new UnacceptableIDTypeException(result);
            }

            if (m_ExceptionOnCounterfeit)
            {
                CounterfeitReasons reasons = Validator.IsCounterfeit(result);
                // Any non-zero reasons value, that is, at least one reason flag set, rejects the
                // ID.
                if (reasons != 0)
                {
                    throw new CounterfeitIDException(StringTable.Get(12971), result, reasons);
                }
            }

            return result;
        }

        public static bool TryParse(string RawData, ref IIdentification Parsed)
        {
            return TryParse(RawData, ref Parsed, SourceFormat.Unknown);
        }

        /// <summary>
        /// Only the four exception types listed here are swallowed; ArgumentNullException,
        /// UnacceptableIDTypeException, LicensingException and any other exception still propagate.
        /// On failure Parsed is overwritten with null.
        /// </summary>
        public static bool TryParse(string RawData, ref IIdentification Parsed, SourceFormat SourceFormat)
        {
            try
            {
                Parsed = Parse(RawData, SourceFormat);
                return true;
            }
            catch (InvalidFormatException)
            {
            }
            catch (ParseException)
            {
            }
            catch (CounterfeitIDException)
            {
            }
            catch (DecryptionException)
            {
            }
            Parsed = null;
            return false;
        }

        public static string GetIssuerInitials(Issuer IssuerId)
        {
            return ValueConverter.GetIssuerInitials(IssuerId);
        }

        /// <summary>
        /// Verification runs when no license is loaded or when the current time is past the stored
        /// expiration date.
        /// </summary>
        private static void EnsureLicense()
        {
            if (!SharedState.License.IsLicensed)
            {
                SharedState.License.VerifyLicense(new string[0]);
            }
            else if (DateTime.Compare(DateTime.Now, SharedState.License.ExpirationDate) > 0)
            {
                SharedState.License.VerifyLicense(new string[0]);
            }
        }

        /// <summary>
        /// True only if every character's code lies in 32–126, so a control character or a code
        /// above 126 returns false.
        /// </summary>
        private static bool IsPrintableAscii(string value)
        {
            for (int i = 0; i <= value.Length - 1; i++)
            {
                int code = Strings.Asc(value[i]);
                if (code < 32 || code > 126)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the first character is in either pattern set, or the second character is in
        /// the second set.
        /// </summary>
        private static bool HasMagStripeStart(string value)
        {
            if (Array.IndexOf<char>(CharPatterns.Sets[0], value[0]) > -1)
            {
                return true;
            }
            if (Array.IndexOf<char>(CharPatterns.Sets[1], value[0]) > -1)
            {
                return true;
            }
            if (Array.IndexOf<char>(CharPatterns.Sets[1], value[1]) > -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the marker is absent, or when its first occurrence starts at the final
        /// index; any occurrence at index Length-2 or earlier gives false.
        /// </summary>
        private static bool IsMissingOrTrailing(string value, string marker)
        {
            int index = value.IndexOf(marker);
            return !(index != -1 && index <= value.Length - 2);
        }
    }
}
