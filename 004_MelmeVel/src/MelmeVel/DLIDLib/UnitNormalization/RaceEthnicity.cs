/*
 * Decodes a combined race and ethnicity code into two enum values. The final character is the
 * ethnicity letter and everything before it is the race code. The raw text is not kept, so
 * equality, hashing and ToString work only on the two decoded enums.
 */
using System;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    public struct RaceEthnicity : IEquatable<RaceEthnicity>
    {
        /// <summary>
        /// An empty, invalid RaceEthnicity struct.
        /// </summary>
        public static readonly RaceEthnicity Empty;

        #region "Comments"
        /// <summary>
        /// Input "APH" splits into race "AP" (Asian_PacificIslander) and ethnicity "H" (Hispanic),
        /// and "WN" gives White and Unknown. Both pieces are upper-cased with the shared culture,
        /// and an unrecognised piece becomes Invalid. Null or one-character input skips decoding
        /// and leaves both fields at their enum defaults, the same as Empty.
        /// </summary>
        internal RaceEthnicity(string RawData) 
            : this()
        {
            if (RawData != null && RawData.Length > 1) //Pre-validation trap to prevent side-effects on single-character entries.
            {
                string Val = Microsoft.VisualBasic.Strings.Left(RawData, RawData.Length - 1).ToUpper(SharedState.Culture);
                if (Val.Equals("AI"))
                    m_Race = Race.Alaskan_AmericanIndian;
                else if (Val.Equals("AP"))
                    m_Race = Race.Asian_PacificIslander;
                else if (Val.Equals("B"))
                    m_Race = Race.Black;
                else if (Val.Equals("W"))
                    m_Race = Race.White;
                else
                    m_Race = Race.Invalid;

                Val = Microsoft.VisualBasic.Strings.Right(RawData, 1).ToUpper(SharedState.Culture);
                if (Val.Equals("H"))
                    m_Ethnicity = Ethnicity.Hispanic;
                else if (Val.Equals("X"))
                    m_Ethnicity = Ethnicity.Other;
                else if (Val.Equals("N"))
                    m_Ethnicity = Ethnicity.Unknown;
                else
                    m_Ethnicity = Ethnicity.Invalid;
            }
        }
        #endregion

        /// <summary>
        /// Race enumeration value.
        /// </summary>
        public Race Race
        {
            get { return m_Race; }
        }

        /// <summary>
        /// Ethnicity enumeration value.
        /// </summary>
        public Ethnicity Ethnicity
        {
            get { return m_Ethnicity; }
        }

        #region "Implementation Detail"
        private Race m_Race;
        private Ethnicity m_Ethnicity;
        #endregion

        /// <summary>
        /// The two enum hashes are combined with XOR, matching Equals, which compares exactly these
        /// two fields.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;
            result = result ^ m_Race.GetHashCode();
            result = result ^ m_Ethnicity.GetHashCode();

            return result;
        }

        public bool Equals(RaceEthnicity other)
        {
            if (m_Race != other.m_Race)
                return false;
            if (m_Ethnicity != other.m_Ethnicity)
                return false;

            return true;
        }

        public static bool operator ==(RaceEthnicity x, RaceEthnicity y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(RaceEthnicity x, RaceEthnicity y)
        {
            return (x.Equals(y) == false);
        }

        public override string ToString()
        {
            // Prints the two enum names joined by a hyphen, e.g. "White-Unknown".
            return m_Race.ToString() + "-" + m_Ethnicity.ToString();
        }

    }
}
