/*
 * Builds an expected ID-number string from a holder's name, birth date, gender, issuer and
 * document type, then tests given ID numbers against it. The constructor derives a last-name
 * encoding, a code from the first and middle names, two birth-year digits and a birth-date code.
 * It formats them with a string-table pattern chosen by issuer and type, and stores the result in
 * the base class's _Calc field. IsConsistentWith compares a normalized input with _Calc and, if
 * that fails, with a record rebuilt from the simplified name.
 */
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using System;

namespace App
{
    internal sealed class ConsistencyRecord : IdNumberCalculator
    {
        public readonly Issuer Issuer;
        public readonly DLIDType DlidType;
        public readonly NameEncoding LastNameCode;
        public readonly int NameHash;
        public readonly byte BirthYearDigits;
        public readonly int BirthDateCode;
        private MelmeVel.DLIDLib.UnitNormalization.Name _name;
        private DateTime _birthdate;
        private MelmeVel.DLIDLib.UnitNormalization.Gender _gender;

        internal ConsistencyRecord(MelmeVel.DLIDLib.UnitNormalization.Name name, DateTime birthdate, MelmeVel.DLIDLib.UnitNormalization.Gender gender, Issuer issuer, DLIDType type)
        {
            Issuer = issuer;
            DlidType = type;
            _name = name;
            _birthdate = birthdate;
            _gender = gender;
            LastNameCode = new NameEncoding(name.LastName, 4);
            NameHash = CalculateCode(name.FirstName, name.MiddleNames);
            // Birth-year digits and the birth-date code are derived only for a real date; with
            // DateTime.MinValue both stay 0 and are formatted as 0.
            if (DateTime.Compare(birthdate, DateTime.MinValue) > 0)
            {
                // Keeps the last two characters of the formatted year, so a year formatted as 1985
                // gives 85.
                BirthYearDigits = byte.Parse(Microsoft.VisualBasic.Strings.Right(string.Format(SharedState.Culture, StringTable.Get(17117), birthdate.Year), 2));
                BirthDateCode = CalculateCode(birthdate, gender, issuer);
            }

            // Only these three issuer numbers are accepted; any other issuer falls through to the
            // ArgumentException at the end.
            if ((int)issuer == 636010 || (int)issuer == 636031)
            {
                if ((int)issuer == 636010 && (int)type == 3)
                {
                    throw new DefaultDlidException(StringTable.Get(17181));
                }
                _Calc = string.Format(SharedState.Culture, StringTable.Get(17134), LastNameCode.ToString(), NameHash, BirthYearDigits, BirthDateCode);
            }
            else if ((int)issuer == 636035)
            {
                if ((int)type == 1)
                {
                    _Calc = string.Format(SharedState.Culture, StringTable.Get(17134), LastNameCode.ToString(), NameHash, BirthYearDigits, BirthDateCode);
                }
                else if (type == DLIDType.StateID)
                {
                    // The state-ID layout splits the last-name encoding, putting its numeric part
                    // first and its letter part last.
                    _Calc = string.Format(SharedState.Culture, StringTable.Get(17343), LastNameCode.NumericPart.ToString(SharedState.Culture), NameHash, BirthYearDigits, BirthDateCode, LastNameCode.LetterPart);
                }
            }
            else
            {
                throw new ArgumentException(StringTable.Get(17396), StringTable.Get(17499));
            }
        }

        public static ConsistencyRecord FromDLID(DLID DLID)
        {
            return new ConsistencyRecord(DLID.Name, DLID.Birthdate, DLID.Gender, DLID.Issuer, DLID.DLIDType);
        }

        public override bool IsConsistentWith(string IdNumber)
        {
            // Inputs shorter than 12 characters are rejected before any normalization.
            if (IdNumber.Length < 12)
            {
                return false;
            }
            string normalized = IdNumber.Replace(StringTable.Get(4073), "").ToUpper(SharedState.Culture);
            if (Matches(normalized, _Calc))
            {
                return true;
            }
            // The second attempt uses a record built from NameTools.Simplify of the stored name,
            // so a match can still be found when the plain name's codes differ.
            return Matches(normalized, new ConsistencyRecord(NameTools.Simplify(_name), _birthdate, _gender, Issuer, DlidType).ToString());
        }
    }
}
