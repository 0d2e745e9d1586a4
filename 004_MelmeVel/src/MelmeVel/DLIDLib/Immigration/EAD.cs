/*
 * Serves as the shared base for employment authorization cards: subclasses fill the protected raw
 * fields during construction, and the public properties convert them on every read. Strings keep
 * their '<' fillers until read, and they are trimmed, parsed as yyMMdd dates or mapped through
 * ValueConverter only when requested, so a field left null or malformed can throw at read time
 * rather than at construction. Through IIdentification the card exposes fixed empty or unknown
 * values for the physical and address members.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MelmeVel.DLIDLib.UnitNormalization;
using System.ComponentModel;
using App;

namespace MelmeVel.DLIDLib.Immigration
{
    public abstract class EAD : IIdentification
    {
        protected String _Issuer;
        protected String _IdNumber;
        protected String _CardNumber;
        protected String _DOB;
        protected char _Gender;
        protected String _Expiration;
        protected String _Nationality;
        protected String _Name;

        protected EAD()
        { }

        public IdType IdType
        {
            get { return IdType.EmploymentAuthorization; }
        }

        public string Issuer
        {
            get { return _Issuer; }
        }

        public MelmeVel.DLIDLib.UnitNormalization.Name Name
        {
            get { return new MelmeVel.DLIDLib.UnitNormalization.Name(_Name, _Issuer); }
        }

        public string IdNumber
        {
            get { return _IdNumber.TrimEnd('<'); }
        }

        public string CardNumber
        {
            get { return _CardNumber.TrimEnd('<'); }
        }

        public string Nationality
        {
            get { return _Nationality; }
        }

        public DateTime Birthdate
        {
            get
            {
                // ParseExact resolves the two-digit year through the culture's calendar window, so
                // a correction follows: with the default window ending at 2049, "450101" first
                // becomes 2045, which is later than today minus 16 years, so it is moved back to
                // 1945.
                DateTime d = DateTime.ParseExact(_DOB, "yyMMdd", null);
                if (DateTime.Compare(d, DateTime.Now.AddYears(-16)) > 0)
                     d = d.AddYears(-100);
                return d;
            }
        }

        public Gender Gender
        {
            get { return ValueConverter.Gender(Conversions.ToString(_Gender)); }
        }

        public DateTime ExpirationDate
        {
            get
            {
                DateTime d = DateTime.ParseExact(_Expiration, "yyMMdd", null);
                return d;
            }
        }

        public int Age
        {
            // Inherits the century correction from Birthdate.
            get { return ValueConverter.Age(Birthdate); }
        }


        // We don't do these on immigration cards
        Issuer IIdentification.Issuer
        {
            // Returns the enum's zero value instead of anything derived from the string _Issuer.
            get { return 0; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Height IIdentification.Height
        {
            get { return Height.Empty; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Weight IIdentification.Weight
        {
            get { return Weight.Empty; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        HairColor IIdentification.HairColor
        {
            get { return HairColor.Unknown; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        EyeColor IIdentification.EyeColor
        {
            get { return EyeColor.Unknown; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Address IIdentification.Address
        {
            get { return Address.Empty; }
        }

    }
}
