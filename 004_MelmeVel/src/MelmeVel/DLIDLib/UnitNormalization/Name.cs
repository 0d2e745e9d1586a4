/*
 * Holds a person's name as title, first, middle, last and suffix parts, and normalizes those parts
 * as the name is built. Each constructor stores the parts it is given and then runs Validate.
 * Validate moves a trailing suffix word out of the first, last or middle part, and splits a spaced
 * first name into first and middle. CalcValid then judges the result. Card data enters through
 * FromCardData, which hands the raw string to NameParts2.Parse and keeps that string for display
 * when IsValid is false. Equality and hashing look only at the five parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// The default value, which is what Empty holds, has every part null and IsValid false, because
    /// it never passes through CalcValid.
    /// </summary>
    public struct Name: IEquatable<Name>
    {
        /// <summary>
        /// An empty, invalid Name struct.
        /// </summary>
        public static readonly Name Empty;

        /// <summary>
        /// Parses a raw name string from a card into Name format.
        /// </summary>
        /// <param name="Name">Name string to parse.</param>
        /// <param name="Issuer">Card issuer.</param>
        /// <param name="SourceFormat">Format of the source data.</param>
        /// <param name="MagCompliance">Magnetic stripe compliance version.</param>
        /// <param name="PDF417Compliance">PDF417 compliance version.</param>
        /// <returns>The parsed name as a Name struct.</returns>
        internal static Name FromCardData(string Name, DLIDLib.Issuer Issuer,
                            SourceFormat SourceFormat, byte MagCompliance = 0,
                            byte PDF417Compliance = 0)
        {
            // Both supported formats go through NameParts2.Parse and keep the untouched card
            // string as RawName. Any other SourceFormat value throws ArgumentException rather than
            // yielding an empty Name.
            switch (SourceFormat)
            {
                case DLIDLib.SourceFormat.MagStripe:
                    return new Name(NameParts2.Parse(Name, Issuer, MagCompliance), Name);
                case DLIDLib.SourceFormat.PDF417:
                    return new Name(NameParts2.Parse(Name, Issuer, MagCompliance, PDF417Compliance), Name);
                default:
                    throw new ArgumentException("Value of SourceFormat is invalid: " + SourceFormat.ToString(), nameof(SourceFormat));
            }
        }

        #region "Constructors"
        /// <summary>
        /// Constructor specifying name fields based on spec format.
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="FirstName"></param>
        /// <param name="MiddleName"></param>
        /// <param name="LastName"></param>
        /// <param name="Suffix"></param>
        public Name(string Title, string FirstName, string MiddleName, string LastName, string Suffix)
            : this()
        {
            m_Title = Title;
            m_FirstName = FirstName;
            m_MiddleName = SharedState.NotEmpty(MiddleName);
            m_LastName = LastName;
            m_Suffix = SharedState.NotEmpty(Suffix);

            // Validate must run before CalcValid, because suffix stripping and first-name
            // splitting can change which parts are empty.
            Validate();
            CalcValid();
        }


        /// <summary>
        /// Title and Suffix start out null here, but Validate may still fill Suffix from a trailing
        /// suffix word in one of the parts.
        /// </summary>
        public Name(string FirstName, string MiddleName, string LastName)
            : this()
        {
            m_FirstName = FirstName;
            m_MiddleName = SharedState.NotEmpty(MiddleName);
            m_LastName = LastName;

            Validate();
            CalcValid();
        }

        /// <summary>
        /// Constructor allowing creation without components.
        /// </summary>
        /// <param name="FirstName">Requested first name.</param>
        /// <param name="LastName">Requested last name.</param>
        public Name(string FirstName, string LastName)
            : this()
        {
            m_FirstName = FirstName;
            m_LastName = LastName;

            // With no middle name, a first name such as "MARY ANN" is split by Validate into first
            // "MARY" and middle "ANN".
            Validate();
            CalcValid();
        }

        /// <summary>
        /// Constructor for unit normalization and intake from library, not for direct use.
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="RawName"></param>
        internal Name(NameParts2 Name, string RawName = null)
            : this()
        {
            m_Title = Name.Prefix;
            m_FirstName = Name.LastName;
            m_MiddleName = Name.MiddleNames;
            m_LastName = Name.FirstName;
            m_Suffix = Name.Suffix;
            m_RawName = Name.NameKind;
            
            // A non-empty RawName argument replaces the value taken from the parsed parts, so
            // FromCardData keeps the card text whenever that text is non-empty.
            if (string.IsNullOrEmpty(RawName) == false)
                m_RawName = RawName;

            Validate();
            CalcValid();
        }
        #endregion

        public string Title
        {
            get { return m_Title; }
        }

        public string FirstName
        {
            get { return m_FirstName; }
        }

        public string MiddleNames
        {
            get { return m_MiddleName; }
        }

        public string LastName
        {
            get { return m_LastName; }
        }

        public string Suffix
        {
            get { return m_Suffix; }
        }

        public bool IsValid
        {
            get { return m_IsValid; }
        }

        /// <summary>
        /// Only the internal NameParts2 constructor sets this, so names built with the public
        /// constructors have a null RawName.
        /// </summary>
        public string RawName
        {
            get { return m_RawName; }
        }

        #region "Implementation Detail"

        private string m_Title;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        private string m_Suffix;
        bool m_IsValid;
        private string m_RawName;
        #endregion

        /// <summary>
        /// Parts are combined with XOR and null parts are skipped, so two parts holding the same
        /// string cancel out: first and last both "LEE" hash as if neither were present. Equal
        /// Names still get equal hashes, because Equals compares these same five fields.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;

            if (m_Title != null) result = result ^ m_Title.GetHashCode();
            if (m_FirstName != null) result = result ^ m_FirstName.GetHashCode();
            if (m_MiddleName != null) result = result ^ m_MiddleName.GetHashCode();
            if (m_LastName != null) result = result ^ m_LastName.GetHashCode();
            if (m_Suffix != null) result = result ^ m_Suffix.GetHashCode();

            return result;
        }

        /// <summary>
        /// Compares the five parts with ordinal, case-sensitive string equality, where null equals
        /// null but not an empty string. RawName and IsValid take no part, so names that differ
        /// only in raw card text are equal.
        /// </summary>
        public bool Equals(Name other)
        {
            if (object.Equals(m_Title, other.m_Title) == false)
                return false;
            if (object.Equals(m_FirstName, other.m_FirstName) == false)
                return false;
            if (object.Equals(m_MiddleName, other.m_MiddleName) == false)
                return false;
            if (object.Equals(m_LastName, other.m_LastName) == false)
                return false;
            if (object.Equals(m_Suffix, other.m_Suffix) == false)
                return false;

            return true;
        }

        public static bool operator ==(Name x, Name y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(Name x, Name y)
        {
            return (x.Equals(y) == false);
        }

        /// <summary>
        /// An invalid name prints as RawName, which may be null. A valid one joins its non-empty
        /// parts with single spaces, e.g. "DR", "JOHN", "A", "SMITH", "JR" gives "DR JOHN A SMITH
        /// JR". The title carries its own trailing space and each later part a leading one.
        /// </summary>
        public override string ToString()
        {
            if (m_IsValid == false)
                return m_RawName;
            else
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (string.IsNullOrEmpty(m_Title) == false)
                    builder.Append(m_Title + " ");
                if (string.IsNullOrEmpty(m_FirstName) == false)
                    builder.Append(m_FirstName);
                if (string.IsNullOrEmpty(m_MiddleName) == false)
                    builder.Append(" " + m_MiddleName);
                if (string.IsNullOrEmpty(m_LastName) == false)
                    builder.Append(" " +  m_LastName);
                if (string.IsNullOrEmpty(m_Suffix) == false)
                    builder.Append(" " + m_Suffix);
                return builder.ToString();
            }
        }

        /// <summary>
        /// The suffix search runs only when no suffix was supplied. It checks the first name, then
        /// the last name, then the middle name, and stops at the first part that yields a suffix.
        /// Each check tests the word after the last space. For example, first name "JOHN JR"
        /// becomes first "JOHN" with suffix "JR" when NameRules.IsSuffix accepts "JR".
        /// </summary>
        private void Validate()
        {
            int LastDelim;

            if (string.IsNullOrEmpty(m_Suffix))
            {
                if (string.IsNullOrEmpty(m_FirstName) == false)
                {
                    LastDelim = m_FirstName.LastIndexOf(' ');

                    if (LastDelim > -1)
                    {
                        if (NameRules.IsSuffix(m_FirstName.Substring(LastDelim + 1), false))
                        {
                            m_Suffix = m_FirstName.Substring(LastDelim + 1);
                            m_FirstName = m_FirstName.Remove(LastDelim);
                        }
                    }
                }

                if (string.IsNullOrEmpty(m_Suffix) && string.IsNullOrEmpty(m_LastName) == false)
                {
                    LastDelim = m_LastName.LastIndexOf(' ');
                    if (LastDelim > -1)
                    {
                        if (NameRules.IsSuffix(m_LastName.Substring(LastDelim+1), false))
                        {
                            m_Suffix = m_LastName.Substring(LastDelim + 1);
                            m_LastName = m_LastName.Remove(LastDelim);
                        }
                    }
                }

                // The middle name is the only part whose single unspaced word can itself become
                // the suffix, which leaves the middle name empty rather than null. Its last-word
                // check passes true to IsSuffix, where the other parts pass false.
                if (string.IsNullOrEmpty(m_Suffix) && string.IsNullOrEmpty(m_MiddleName) == false)
                {
                    LastDelim = m_MiddleName.LastIndexOf(' ');
                    if (LastDelim > -1)
                    {
                        if (NameRules.IsSuffix(m_MiddleName.Substring(LastDelim + 1), true))
                        {
                            m_Suffix = m_MiddleName.Substring(LastDelim + 1);
                            m_MiddleName = m_MiddleName.Remove(LastDelim);
                        }
                    }
                    else
                    {
                        if (NameRules.IsSuffix(m_MiddleName, false))
                        {
                            m_Suffix = m_MiddleName;
                            m_MiddleName = string.Empty;
                        }
                    }
                }
            }

            // This split runs after suffix stripping, so a first name of "JOHN PAUL JR" with no
            // middle name yields first "JOHN", middle "PAUL" and suffix "JR". IndexOf finds the
            // first space, so "MARY ANN LOU" gives middle "ANN LOU". A leading space at index 0 is
            // not used as a split point.
            if (string.IsNullOrEmpty(m_MiddleName) && string.IsNullOrEmpty(m_FirstName) == false)
            {
                LastDelim = m_FirstName.IndexOf(' ');

                if (LastDelim > 0)
                {
                    m_MiddleName = FirstName.Substring(LastDelim + 1);
                    m_FirstName = m_FirstName.Substring(0, LastDelim);
                }
            }
                
        }

        /// <summary>
        /// A name is valid only when both the first and last parts are non-empty after Validate;
        /// title, middle and suffix are optional.
        /// </summary>
        private void CalcValid()
        {
            //Check to make sure that if fail to pass this rules based, is not valid.
            m_IsValid = !(string.IsNullOrEmpty(m_FirstName) || string.IsNullOrEmpty(m_LastName));
        }
    }
}
