/*
 * Intermediate parser base for US-type military IDs, adding benefit flags, CHAMPUS dates, Geneva
 * Conventions and blood type codes, and sponsor details. ParseUS builds the header from the raw
 * text and picks the US1, US2 or US3 class by version, throwing InvalidFormatException for any
 * other version. ReadSubtypeFields reads five one-character flags and two 9-character date fields,
 * 23 characters in all, from the FieldParser it is given. The variant classes fill the remaining
 * fields from reader.
 */
using System;
using DriverLicense;

namespace MelmeVel.DLIDLib.Military
{
    public abstract class MilitaryID_TeslinUS : MilitaryID_Teslin
    {
        // Private Fields
        internal string directCareFlag;
        internal string champusFlag;
        internal string commissaryFlag;
        internal string mwrFlag;
        internal string exchangeFlag;
        /// <summary>
        /// Stays null when the card's date field holds only fill characters.
        /// </summary>
        internal DateTime? champusEffectiveDate;
        internal DateTime? champusExpirationDate;
        internal string genevaCode;
        internal string bloodTypeCode;
        internal Sponsor sponsorInfo;


        // Constructor
        internal MilitaryID_TeslinUS(DlidHeader mtext, string rawData) : base(mtext, rawData)
        {
            // The type check comes after the base constructor, so a wrong file type throws only
            // after the common fields were read.
            if (!header.FileType.StartsWith(DlidHeader.mhKNDT))
            {
                throw new InvalidFormatException(string.Format(LicensingModule.Culture, "Illegal type {0}, This parser class only handles US versions", header.FileType));
            }
        }

        // Properties
        public string DirectCareFlag => directCareFlag;
        public string CHAMPUSFlag => champusFlag;
        public string CommissaryFlag => commissaryFlag;
        public string MWRFlag => mwrFlag;
        public string ExchangeFlag => exchangeFlag;
        public DateTime? CHAMPUSEffectiveDate => champusEffectiveDate;
        public DateTime? CHAMPUSExpirationDate => champusExpirationDate;
        public string GenevaConventionsCode => genevaCode;
        public string BloodType => bloodTypeCode;
        public Sponsor Sponsor => sponsorInfo;


        // Shared Methods
        internal static MilitaryID_TeslinUS ParseUS(string rawData)
        {
            if (rawData.Length <= 9 || !rawData.StartsWith(DlidHeader.mhKNDT))
            {
                throw new InvalidFormatException("Not valid Magnetic Stripe MilitaryID");
            }

            var mstruct = new DlidHeader(rawData);

            // The version alone picks the class; the prefix test above already checked the file
            // type.
            switch (mstruct.Version)
            {
                case 1:
                    {
                        return new MilitaryID_TeslinUS1(mstruct, rawData);
                    }
                case 2:
                    {
                        return new MilitaryID_TeslinUS2(mstruct, rawData);
                    }
                case 3:
                    {
                        return new MilitaryID_TeslinUS3(mstruct, rawData);
                    }
                default:
                    {
                        throw new InvalidFormatException("ustStruct() - Unknown US MIL ID parser version: " + mstruct.Version.ToString());
                    }
            }
        }

        // New Overridden Methods
        internal override void ReadSubtypeFields(FieldParser bag)
        {
            // Each flag is exactly one character and is kept untrimmed.
            directCareFlag = bag.EatChars(1);
            champusFlag = bag.EatChars(1);
            commissaryFlag = bag.EatChars(1);
            mwrFlag = bag.EatChars(1);
            exchangeFlag = bag.EatChars(1);

            string utDtStr = bag.EatChars(9);
            // A date field made up entirely of 0x1F fill, after trimming trailing whitespace,
            // means no date and leaves the value null. Otherwise the first eight characters must
            // parse as yyyyMMdd in the invariant culture or a FormatException is thrown.
            if (!(string.Compare(utDtStr.TrimEnd(), new string(unchecked((char)0x1F), 9)) == 0))
            {
                // Only the first eight characters are parsed; the ninth is read past but ignored.
                champusEffectiveDate = DateTime.ParseExact(utDtStr.Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            }

            // The expiration date comes right after the effective date and follows the same rules.
            utDtStr = bag.EatChars(9);
            if (!(string.Compare(utDtStr.TrimEnd(), new string(unchecked((char)0x1F), 9)) == 0))
            {
                champusExpirationDate = DateTime.ParseExact(utDtStr.Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
