/*
 * Stores a body weight as a double number of kilograms and exposes it rounded to whole kilograms
 * and whole pounds, along with the band it falls in. A value comes either from a band, which is
 * replaced by a fixed kilogram value inside that band, or from card text in kilograms or pounds,
 * converted with the exact pound factor. ValueType records which route was taken. Equality,
 * hashing and ToString use only the stored kilograms.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// Weight of the client in metric, provides range based lookups as well.
    /// </summary>
    public struct Weight : IEquatable<Weight>
    {
        /// <summary>
        /// Constant for LBs to KG calculations.
        /// </summary>
        private const double LB2KG = 0.45359237;

        /// <summary>
        /// Empty, invalid Weight struct.
        /// </summary>
        public readonly static Weight Empty;

        /// <summary>
        /// Invalid Weight struct.
        /// </summary>
        public readonly static Weight Invalid;
        #region "Comments"
        /// <summary>
        /// Creates a Weight object from a Weight Range.
        /// </summary>
        /// <param name="Range">Weight range.</param>
        internal Weight(WeightRange Range)
            : this()
        {
            // Each band maps to a value inside it, chosen so that Range recovers the same band:
            // the 60 to 70 kg band stores 65.0. The 38.5 stored for 32 to 45 kg rounds to 38 under
            // Math.Round's default round-half-to-even, which still lands in the same band. Any
            // band not listed, including WeightRange.Invalid, throws.
            m_ValueType = ValueType.Range;
            switch (Range)
            {
                case WeightRange.From0to31kg_0to70lbs:
                    m_Value = 15.5D;
                    break;
                case WeightRange.From32to45kg_71to100lbs:
                    m_Value = 38.5D;
                    break;
                case WeightRange.From46to59kg_101to130lbs:
                    m_Value = 52.5D;
                    break;
                case WeightRange.From60to70kg_131to160lbs:
                    m_Value = 65.0D;
                    break;
                case WeightRange.From71to86kg_161to190lbs:
                    m_Value = 78.5D;
                    break;
                case WeightRange.From87to100kg_191to220lbs:
                    m_Value = 93.5D;
                    break;
                case WeightRange.From101to113kg_221to250lbs:
                    m_Value = 107.0D;
                    break;
                case WeightRange.From114to127kg_251to280lbs:
                    m_Value = 120.5D;
                    break;
                case WeightRange.From128to145kg_281to320lbs:
                    m_Value = 136.5D;
                    break;
                case WeightRange.From146kgandup_321lbsandup:
                    m_Value = 153.5D;
                    break;
                default:
                    throw new ArgumentException("Value of range is invalid: " + Range.ToString());
            }
        }

        /// <summary>
        /// Constructor used by Unit Normalization (Not for direct use)
        /// </summary>
        /// <param name="RawWeight"></param>
        /// <param name="Units"></param>
        internal Weight(string RawWeight, ChannelKind Units = ChannelKind.IL)
            : this()
        {
            // Numeric text such as "180" takes its unit from Units: with Pounds it becomes 180 ×
            // 0.45359237 = 81.6466266 kg, which reads back as Kg 82 and Lbs 180. The default Units
            // of IL cannot describe a bare number and throws. Null or empty text matches neither
            // branch and leaves the value at 0 kg, which ToString reports as invalid.
            m_ValueType = ValueType.Exact;
            if (Microsoft.VisualBasic.Information.IsNumeric(RawWeight))
            {
                double Weight = double.Parse(RawWeight, SharedState.Culture);
                switch (Units)
                {
                    case ChannelKind.Kilograms:
                        m_Value = Weight;
                        break;
                    case ChannelKind.Pounds:
                        m_Value = Weight * LB2KG;
                        break;
                    case ChannelKind.IL:
                        throw new ArgumentException("Pure weight must be either KG or LB, you specified IL, which uses the end of string to mark LB.");
                    default:
                        throw new ArgumentException("Value of Units is invalid: " + Units.ToString());
                }
            }
            else if (string.IsNullOrEmpty(RawWeight) == false)
            {
                RawWeight = RawWeight.ToUpper(SharedState.Culture);
                // Non-numeric text must end in a unit. With IL the suffix decides the unit, while
                // an explicit Units value that contradicts the suffix throws. Text ending in
                // neither LB nor KG also throws.
                if (RawWeight.EndsWith("LB", StringComparison.Ordinal) || RawWeight.EndsWith(" LB", StringComparison.Ordinal))
                {
                    switch (Units)
                    {
                        case ChannelKind.IL:
                        case ChannelKind.Pounds:
                            // Only the first three characters are parsed, so "180 LB" reads as
                            // 180; a two-digit value such as "95LB" gives "95L", whose trailing
                            // unit letter is trimmed before parsing.
                            double NumericWeight = double.Parse(Microsoft.VisualBasic.Strings.Left(RawWeight, 3).TrimEnd(' ', 'L', 'B'), SharedState.Culture);
                            m_Value = NumericWeight * LB2KG;
                            break;
                        default:
                            throw new ArgumentException("Value of weight unit is inconsistent with suffix of value. Units = " + Units.ToString());
                    }
                }
                else if (RawWeight.EndsWith("KG", StringComparison.Ordinal))
                {
                    switch (Units)
                    {
                        case ChannelKind.IL:
                        case ChannelKind.Kilograms:
                            // As with pounds, only the first three characters are read, so "82KG"
                            // gives "82K", which is trimmed and parsed as 82 kg.
                            double NumericWeight = double.Parse(Microsoft.VisualBasic.Strings.Left(RawWeight, 3).TrimEnd(' ', 'K', 'G'), SharedState.Culture);
                            m_Value = NumericWeight;
                            break;
                        default:
                            throw new ArgumentException("Value of weight unit is inconsistent with suffix of value. Units = " + Units.ToString());
                    }
                }
                else
                {
                    throw new ArgumentException("Unable to parse weight value:" + RawWeight);
                }
            }
        }

        /// <summary>
        /// Sets only the kilograms and leaves ValueType at its default.
        /// </summary>
        Weight(double KG)
            : this()
        {
            m_Value = KG;
        }
        #endregion
        /// <summary>
        /// Weight range containing this weight.
        /// </summary>
        public WeightRange Range
        {
            get
            {
                // The band is chosen from the rounded kilograms, not the raw double, so 31.4 kg
                // falls in the 0 to 31 band while 31.6 kg rounds to 32 and falls in the next one.
                // Negative values and anything above 999 kg return Invalid.
                int WeightInKg = Kg;

                if (WeightInKg >= 0 && WeightInKg <= 31)
                    return WeightRange.From0to31kg_0to70lbs;

                if (WeightInKg >= 32 && WeightInKg <= 45)
                    return WeightRange.From32to45kg_71to100lbs;

                if (WeightInKg >= 46 && WeightInKg <= 59)
                    return WeightRange.From46to59kg_101to130lbs;

                if (WeightInKg >= 60 && WeightInKg <= 70)
                    return WeightRange.From60to70kg_131to160lbs;

                if (WeightInKg >= 71 && WeightInKg <= 86)
                    return WeightRange.From71to86kg_161to190lbs;

                if (WeightInKg >= 87 && WeightInKg <= 100)
                    return WeightRange.From87to100kg_191to220lbs;

                if (WeightInKg >= 101 && WeightInKg <= 113)
                    return WeightRange.From101to113kg_221to250lbs;

                if (WeightInKg >= 114 && WeightInKg <= 127)
                    return WeightRange.From114to127kg_251to280lbs;

                if (WeightInKg >= 128 && WeightInKg <= 145)
                    return WeightRange.From128to145kg_281to320lbs;

                if (WeightInKg >= 146 && WeightInKg <= 999)
                    return WeightRange.From146kgandup_321lbsandup;

                return WeightRange.Invalid;
            }
        }

        /// <summary>
        /// Weight in Pounds
        /// </summary>
        public int Lbs
        {
            // Divides the kilograms back by the same factor before rounding, so a value read as
            // 180 LB returns exactly 180.
            get { return Convert.ToInt32(Math.Round(m_Value / LB2KG)); }
        }

        /// <summary>
        /// Weight in Kilograms
        /// </summary>
        public int Kg
        {
            get { return Convert.ToInt32(Math.Round(m_Value)); }
        }

        public ValueType ValueType
        {
            get { return m_ValueType; }
        }

        #region "Implementation Detail"
        double m_Value;
        ValueType m_ValueType;
        #endregion

        /// <summary>
        /// Hashes only the kilogram value, consistent with Equals ignoring ValueType.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;

            result ^= m_Value.GetHashCode();

            return result;
        }

        /// <summary>
        /// The NaN check is needed because NaN never equals itself. Otherwise the stored kilograms
        /// are compared exactly and ValueType is ignored, so a band value equals an exact reading
        /// of the same kilograms.
        /// </summary>
        public bool Equals(Weight other)
        {
            if (double.IsNaN(m_Value) && double.IsNaN(other.m_Value))
                return true;
            else
                return m_Value == other.m_Value;
        }

        public static bool operator ==(Weight x, Weight y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(Weight x, Weight y)
        {
            return (x.Equals(y) == false);
        }

        public override string ToString()
        {
            // NaN reports as unspecified. Exactly 0 kg, which is what both Empty and Invalid hold,
            // reports as invalid. Any other value is formatted with the rounded Kg and Lbs.
            if (double.IsNaN(m_Value))
                return App.Strings.Weight_Unspecified;
            if (m_Value == 0.0D)
                return App.Strings.Weight_Invalid;
            else
                return string.Format(SharedState.Culture, App.Strings.Weight_Format, Kg, Lbs);
        }
    }
}
