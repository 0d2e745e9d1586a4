/*
 * Reads a version 04 record, adding compliance type, hazmat expiration date, card revision date, a
 * limited-duration flag and a name-truncation indexer. Each of these reads its elements on every
 * call. The card revision date has a fallback that applies only to Michigan-issued records.
 */
using System;
using System.Runtime.CompilerServices;

using App;

using MelmeVel.DLIDLib.UnitNormalization;

using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 04.
    /// </summary>

    public class DLID_PDF4 : DLID_PDF3
    {

        #region Constructors

        /// <summary>
        /// Fixes the version at 4; the (data, version) overload serves derived versions.
        /// </summary>
        internal DLID_PDF4(string data) : base(data, 4)
        {
        }



        internal DLID_PDF4(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF4(DlidHeader header, string data) : base(header, data)
        {
        }

        #endregion

        #region Public Fields



        public ComplianceType ComplianceType
        {
            get
            {
                var retVal = ValueConverter.yi(FindElementValue(new[] { DLID_Constants.DDA }));
                return retVal;
            }
        }



        public DateTime? HazmatExpirationDate
        {
            get
            {
                DateTime? retVal = FindElementDate(DLID_Constants.DDC);
                return retVal;
            }
        }



        public DateTime? CardRevisionDate
        {
            get
            {
                var elemName = DLID_Constants.DDB;
                DateTime? retVal = FindElementDate(elemName);

                // The subfile lookup runs only when DDB gives no date and the issuer is Michigan.
                if (retVal.HasValue == false)
                {
                    if (Issuer == Issuer.Michigan)
                    {
                        var elements = new string[1];
                        elements[0] = DLID_Constants.DDK;
                        // Reads DDK from the subfile named "DDNCardRevisionDate"; a null or empty
                        // result leaves the date null.
                        string revDateString = FindSubfileElement("DDNCardRevisionDate", elements);

                        if (string.IsNullOrEmpty(revDateString) == false)
                        {
                            // Strips the four-character "rev." prefix so only the date text
                            // reaches the parser.
                            if (revDateString.StartsWith("rev."))
                            {
                                revDateString = revDateString.Substring(4);
                            }

                            DateTime dt;
                            // DateTime.TryParse uses the current culture. Text it cannot parse
                            // leaves retVal null rather than throwing.
                            if (DateTime.TryParse(revDateString, out dt))
                            {
                                retVal = dt;
                            }
                        }
                    }
                }

                return retVal;
            }
        }



        public OptionalYesNo LimitedDurationDocument
        {
            get
            {
                var retVal = ValueConverter.gk(FindElementValue(new[] { DLID_Constants.DDL }), new string[0]);
                return retVal;
            }
        }



        /// <summary>
        /// IndexerName exposes this indexer under the name IsNameTruncated. NamePart is a flag set:
        /// each selected part ORs in its own converted element, so LastName|FirstName combines the
        /// DDI and DDJ results.
        /// </summary>
        [IndexerName("IsNameTruncated")]
        public NameTruncation this[NameParts NamePart]
        {
            get
            {
                // Starts at the zero value, which is what comes back when no part flag is set.
                NameTruncation retVal = default(NameTruncation);
                if ((NamePart & NameParts.LastName) != 0)
                {
                    retVal = retVal | ValueConverter.yj(FindElementValue(new[] { DLID_Constants.DDI }));
                }

                if ((NamePart & NameParts.FirstName) != 0)
                {
                    retVal = retVal | ValueConverter.yj(FindElementValue(new[] { DLID_Constants.DDJ }));
                }

                if ((NamePart & NameParts.MiddleName) != 0)
                {
                    retVal = retVal | ValueConverter.yj(FindElementValue(new[] { DLID_Constants.DDK }));
                }

                return retVal;
            }
        }

        #endregion

    }

}
