using System;
using DriverLicense;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.Military
{
    public sealed partial class MilitaryID_CAC
    {
        /// <summary>
        /// Reads the fixed-width CAC barcode: version, PDI (6), PDI type, EDIPI (7, base 32),
        /// first name (20), [middle initial (1), version 'N' only], last name (26), birth date
        /// (4), personnel category, branch, entitlement type (2), rank (6), pay plan (2), pay
        /// grade (2), issue and expiry dates (4 each) and card instance. Dates are base-32 day
        /// counts (ParseDateFromDays).
        /// </summary>
        internal MilitaryID_CAC(string RawData)
        {
            int pos = 0;
            Func<int, string> next = count => { string value = RawData.Substring(pos, count); pos += count; return value; };
            version = next(1)[0];
            pdi = next(6);
            pdtc = next(1)[0];
            edipi = ParseBase32Number(next(7)).ToString(LicensingModule.Culture);
            string first = next(20).Trim();
            string middle = RawData.Length == 89 ? next(1).Trim() : null;
            name = new Name(first, middle, next(26).Trim());
            birthdate = ParseDateFromDays(next(4));
            pcc = next(1);
            branch = next(1);
            pect = next(2);
            rank = next(6).Trim();
            ppc = next(2);
            ppgc = next(2);
            issueDate = ParseDateFromDays(next(4));
            expirationDate = ParseDateFromDays(next(4));
            instance = next(1)[0];
        }

        public string IdNumber => edipi;
    }
}
