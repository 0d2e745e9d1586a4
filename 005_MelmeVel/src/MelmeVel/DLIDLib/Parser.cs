using System;
using System.IO;
using System.Reflection;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Licensing;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Validation;
using MelmeVel.DLIDLib.Immigration;
using MelmeVel.DLIDLib.Military;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.TravelDocuments;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.Other;
using DriverLicense;

namespace MelmeVel.DLIDLib
{
    /// <summary>
    /// Provides methods to parse AAMVA digital identification card barcodes, and standard immigration travel document barcodes.
    /// </summary>
    public sealed class Parser
    {
        #region Static members
        static bool m_ExceptionOnCounterfeit = false;
        static IdType m_IdTypes = IdType.Any;
        #endregion



        #region Constructors
        /// <summary>
        /// Creates a new instance of the DLIDLib.Parser class.
        /// </summary>
        public Parser() {}
        #endregion




        #region Public Static Properties

        /// <summary>
        /// Gets the version of the running DLIDLib.
        /// </summary>
        public static Version Version
        {
            get 
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Gets the license information for this object.
        /// </summary>
        public static LicenseInfo License
        {
            get
            {
                return LicensingModule.License;
            }
        }

        /// <summary>
        /// Gets or sets a handler for decrypting VAF-encrypted MRP barcodes.
        /// </summary>
        public static DecryptLicenseDelegate DecryptLicenseHandler
        {
            get { return LicenseDecryptor.DecryptDelegate; }
            set { LicenseDecryptor.DecryptDelegate = value; }
        }

        /// <summary>
        /// Gets or sets the active decryption engine.
        /// </summary>
        internal static DecryptionEngine CustomHandler
        {
            get { return LicenseDecryptor.ActiveDecryptor; }
            set { LicenseDecryptor.ActiveDecryptor = value; }
        }

        /// <summary>
        /// Gets or sets a handler for decoding Base64-encoded photos within PDF-417 identification cards.
        /// </summary>
        /// <remarks>Base64-encoded photos can be found in AAMVA 2009 (v5) Magnetic Stripe identification,
        /// and AAMVA 2007 (v3) and 2009 (v5) PDF-417 identification cards.
        /// By default, DLIDLib does not decode photos since that operation is platform (.NET / Mono) dependant.
        /// Since cross-platform Mono deserves to be supported by DLIDLib, we'll use this method to retreive a
        /// platform-specific <see cref="System.IO.Stream">Image</see> object from the photo string.</remarks>
        public static DecodePhotoDelegate DecodePhotoHandler
        {
            get { return Photo.FallbackDecoder; }
            set { Photo.FallbackDecoder = value; }
        }

        /// <summary>
        /// Gets or sets the acceptable <see cref="IdType">IdTypes</see> that can be successfully parsed.
        /// </summary>
        public static IdType AcceptableIDTypes
        {
            get { return m_IdTypes; }
            set { m_IdTypes = value; }

        }

        /// <summary>
        /// Gets or sets a value indicating whether an Exception is thrown (rather than simply returning null) if a document fails validation.
        /// </summary>    
        public static bool ExceptionOnCounterfeit
        {
            get { return m_ExceptionOnCounterfeit; }
            set
            {
                // flip the bit so that we initialize our validator, and all of its supporting data
                if (value == true)
                {
                    Validator.EnsureInitialization();
                }

                m_ExceptionOnCounterfeit = value;
            }
        }
        #endregion



        #region Parse Methods

        /// <summary>
        /// Auto-detects and parses the specified source data.
        /// </summary>
        /// <param name="RawData">The source data read from a document's identification card.</param>
        /// <returns>An implementation of <see cref="IIdentification">IIdentification</see>.</returns>
        public static IIdentification Parse(string RawData)
        {

            return Parse(RawData, SourceFormat.Unknown);

        }

        /// <summary>
        /// Parses the specified source data.
        /// </summary>
        /// <param name="RawData">The source data read from a document's identification card.</param>
        /// <param name="SourceFormat">The <see cref="MelmeVel.DLIDLib.SourceFormat">source format</see> the 
        /// data is encoded in.</param>
        /// <returns>An implementation of <see cref="IIdentification">IIdentification</see>.</returns>
        public static IIdentification Parse(string RawData, SourceFormat SourceFormat)
        {
            IIdentification result = null;

            // ensure our license is good, then go and parse things!
            VerifyLicensing();

            if (RawData == null)
            {
                throw new ArgumentNullException(nameof(RawData), "RawData should contain the raw data from the barcode, not null (nothing).");
            }
            else if (RawData.Length < 21)
            {
                throw new InvalidFormatException("RawData is too short to parse and search for a valid identification card to parse. Nothing is that short.");
            }



            try
            {
                switch (SourceFormat)
                {
                    // Force a format - assume they know what they're doing
                    case SourceFormat.MagStripe:
                        result = new DLID_Mag(RawData);
                        break;

                    case SourceFormat.PDF417:

                        if (RawData[0].ToString() == Constants.ANSIPDF417HeaderStart)
                        {
                            result = DLID_PDF.CreateForVersion(RawData);
                        }
                        else if (RawData.StartsWith(TravelDocument_MRP.STARTS_WITH))
                        {
                            result = MilitaryID_Teslin.ParseTeslin(RawData);
                        }
                        // common card sizes
                        else if ((RawData.Length == 88 || RawData.Length == 89) && DoesContain(RawData, "DOD||"))
                        {
                            result = new MilitaryID_CAC(RawData);    
                        }
                        else if (RawData.Length <= 204 && IsPrintable(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        // Puerto Rico ID Card
                        else if (RawData.Length == 220)
                        {
                            result = new PuertoRico(RawData);
                        }
                        else
                        {
                            Issuer issuerId = LicenseDecryptor.GetIssuerFromAacIin(RawData);

                            if (issuerId != Issuer.Unknown)
                            {
                                RawData = LicenseDecryptor.RemoveLeadingZeros(RawData, issuerId);
                                result = DLID_PDF.CreateForVersion(RawData);
                            }
                        }

                        break;
                            
                    case SourceFormat.MRZ:

                        if (RawData.Length == 92)
                        {
                            if (RawData.StartsWith(SourceFormatIdentifierPosition.TD1EmployeeAuthorizationDocument))
                            {
                                result = new EAD_MRZ(RawData);
                            }
                            else if (!RawData.StartsWith(SourceFormatIdentifierPosition.TD1TravelDocument) && !RawData.StartsWith(SourceFormatIdentifierPosition.TD1AlienRegistration))
                            {
                                result = new TravelDocument_TD1(RawData);
                            }
                        }
                        else
                        {
                            result = TravelDocument.CreateFromText(RawData);
                        }

                        break;

                    case SourceFormat.Unknown:
                        
                        if (RawData[0].ToString() == Constants.ANSIPDF417HeaderStart)
                        {
                            result = DLID_PDF.CreateForVersion(RawData);
                        }
                        else if(RawData.StartsWith(TravelDocument_MRP.STARTS_WITH))
                        {
                            if(RawData.Length == 92)
                            {
                                result = new TravelDocument_FENRELIA(RawData);
                            }
                            else
                            {
                                result = MilitaryID_Teslin.ParseTeslin(RawData);
                            }
                        }
                        else if (RawData.Length == 92)
                        {
                            if (RawData.StartsWith(SourceFormatIdentifierPosition.TD1EmployeeAuthorizationDocument))
                            {
                                result = new EAD_MRZ(RawData);
                            }
                            else if (!RawData.StartsWith(SourceFormatIdentifierPosition.TD1TravelDocument) && !RawData.StartsWith(SourceFormatIdentifierPosition.TD1AlienRegistration))
                            {
                                result = new TravelDocument_TD1(RawData);
                            }
                        }
                        // Magnetic stripe card
                        else if (IsMagStripeCard(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        else if (RawData.Length == 88 || RawData.Length == 89)
                        {
                            if (DoesContain(RawData, "DOD||"))
                            {
                                result = new MilitaryID_CAC(RawData);
                            }
                            else if (RawData.StartsWith(SourceFormatIdentifierPosition.MRPPassport))
                            {
                                result = new TravelDocument_MRP(RawData);
                            }
                            else if (RawData.StartsWith(SourceFormatIdentifierPosition.MRVA))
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
                        else if (RawData.Length <= 204 && IsPrintable(RawData))
                        {
                            result = new DLID_Mag(RawData);
                        }
                        // Puerto Rico ID Card
                        else if (RawData.Length == 220)
                        {
                            result = new PuertoRico(RawData);
                        }
                        else
                        {
                            Issuer issuerId = LicenseDecryptor.GetIssuerFromAacIin(RawData);

                            if (issuerId != Issuer.Unknown)
                            {
                                RawData = LicenseDecryptor.RemoveLeadingZeros(RawData, issuerId);
                                result = DLID_PDF.CreateForVersion(RawData);
                            }
                        }

                        break;

                    default:
                        throw new ArgumentException("The parameter, SourceFormat, must not equal IdType.Any.");
                }


                // If we couldn't parse our document...
                if (result == null)
                {
                    throw new InvalidFormatException(string.Format("The supplied data was not valid {0} identification card.", SourceFormat.ToString()));
                }

            }
            catch(FormatException ex)
            {
                throw new ParseException(ex.Message, ex);
            }



            // test to see if parsing succeeded but the document was issued after today's date
            if (DateTime.Compare(LicensingModule.License.ExpirationDate, DateTime.MinValue) > 0)
            {
                bool OutsideLicensingPeriod = false;

                if (result is DLID_PDF)
                {
                    var aamva = (DLID_PDF)result;
                    if (aamva.IssueDate.HasValue && aamva.IssueDate > DateTime.Now)
                    {
                        OutsideLicensingPeriod = true;
                    }
                }
                else if (result is DLID_Mag)
                {
                    var aamva = (DLID_Mag)result;
                    if (aamva.IssueDate.HasValue && aamva.IssueDate > DateTime.Now)
                    {
                        OutsideLicensingPeriod = true;
                    }
                }
                else if (result is IMilitaryID)
                {
                    var mil = (IMilitaryID)result;
                    if (DateTime.Compare(mil.IssueDate, DateTime.Now) > 0)
                    {
                        OutsideLicensingPeriod = true;
                    }
                }

                if (OutsideLicensingPeriod == true)
                {
                    throw new LicensingException("Data not licensed to be parsed. License expired, or document data is from the future.");
                }
            }



            // Test to make sure, post parsing, that our identification type is allowed.
            if ((result.IdType & AcceptableIDTypes) == IdType.None)
            {
                throw new UnacceptableIDTypeException(result);
            }



            // Do validation if desired. This operation can be pretty slow (within parsing),
            // and if you need again it, Validator works directly off parsed IIdentification arguments.
            if (m_ExceptionOnCounterfeit == true)
            {
                CounterfeitReasons Counterfeit = Validator.IsCounterfeit(result);

                if (Counterfeit != CounterfeitReasons.None)
                {
                    // throw detailed information about why the document was deemed counterfeit
                    throw new CounterfeitIDException("Not a valid identification card. Card barcode seen as counterfeit.", result, Counterfeit);
                }
            }


            return result;
        }
        #endregion



        #region TryParse Methods

        /// <summary>
        /// A safe-parsing version of the <see cref="Parse(string)">Parse</see> method.
        /// Auto-detects the source format, and does not throw exceptions.
        /// </summary>
        /// <param name="RawData">The source data read from a document's identification card.</param>
        /// <param name="Parsed">The parsed identification card, or null (nothing).</param>
        /// <returns>True if successful, or false.</returns>
        public static bool TryParse(string RawData, ref IIdentification Parsed)
        {
            return TryParse(RawData, ref Parsed, SourceFormat.Unknown);
        }

        /// <summary>
        /// A safe-parsing version of the <see cref="Parse(string)">Parse</see> method.
        /// Does not throw exceptions.
        /// </summary>
        /// <param name="RawData">The source data read from a document's identification card.</param>
        /// <param name="Parsed">The parsed identification card, or null (nothing).</param>
        /// <returns>True if successful, or false.</returns>
        public static bool TryParse(string RawData, ref IIdentification Parsed, SourceFormat SourceFormat)
        {
            try
            {
                Parsed = Parse(RawData, SourceFormat);
                return true;
            }
            catch(InvalidFormatException)
            {
            }
            catch(ParseException)
            {
            }
            catch(CounterfeitIDException)
            {
            }
            catch (DecryptionException)
            {
            }

            // if we've reached here, we failed.
            Parsed = null;
            return false;
        }
        #endregion
        
        

        /// <summary>
        /// For the input Issuer, returns its short representation.
        /// </summary>
        /// <param name="IssuerId">The document's issuing jurisdiction.</param>
        /// <returns>A short initial string for the Issuer</returns>
        public static string GetIssuerInitials(Issuer IssuerId)
        {
            return AgeCalculator.GetIssuerInitials(IssuerId);
        }

        /// <summary>
        /// Verifies licensing.
        /// </summary>
        static void VerifyLicensing()
        {
            // test - have we started the parser off with a valid license?
            if (LicensingModule.License.IsLicensed == false)
            {
                // no - initialize and verify license
                LicensingModule.License.VerifyLicense();
            }
            // test - is today after our license expiration date?
            else if (DateTime.Compare(DateTime.Now, LicensingModule.License.ExpirationDate) > 0)
            {
                // yes - reverify the license
                LicensingModule.License.VerifyLicense();
            }
        }

        static bool IsPrintable(string RawData)
        {
            for (int i = 0; i <= RawData.Length - 1; i += 1)
            {
                int AscVal = Strings.Asc(RawData[i]);

                if (AscVal < 32 || AscVal > 126)
                {
                    return false;
                }
            }

            return true;
        }

        static bool IsMagStripeCard(string RawData)
        {
            if (Array.IndexOf(DataElementSubfile.Separators[0], RawData[0]) > -1)
            {
                return true;
            }
            else if (Array.IndexOf(DataElementSubfile.Separators[1], RawData[0]) > -1)
            {
                return true;
            }
            else if (Array.IndexOf(DataElementSubfile.Separators[1], RawData[1]) > -1)
            {
                return true;
            }

            return false;
        }

        private static bool DoesContain(string RawData, string Value)
        {
            int i = RawData.IndexOf(Value);

            if (i == -1 || i > RawData.Length - 2)
            {
                return false;
            }

            return true;
        }
    }
}
