using System;
using System.Linq;
using Microsoft.VisualBasic;
using DriverLicense;

namespace MelmeVel.DLIDLib.UnitNormalization
{
    /// <summary>
    /// Normalized weight data normalized to metric units.
    /// </summary>
    public struct Weight : IEquatable<Weight>
    {
        /// <summary>
        /// Empty structure data.
        /// </summary>
        public static readonly Weight Empty = new Weight();

        /// <summary>
        /// Indicates invalid or garbage data.
        /// </summary>
        public static readonly Weight Invalid = new Weight(double.NaN);

        /// <summary>
        /// Exact kilograms per pound. The conversions below repeat this literal, so any change must
        /// be made to every copy.
        /// </summary>
        private const double KgPerLb = 0.45359237;
        private double _weight;
        private ValueType _valueType;

        /// <summary>
        /// A range is stored as its midpoint in kilograms and marked as a Range value, not an Exact
        /// one.
        /// </summary>
        internal Weight(WeightRange range)
            : this()
        {
            _valueType = UnitNormalization.ValueType.Range;
            switch (range)
            {
                // Example: 0 to 31 kg gives 15.5, and Kg rounds that to 16.
                case WeightRange.From0to31kg_0to70lbs:
                    _weight = (0 + 31) / 2.0;
                    break;
                case WeightRange.From32to45kg_71to100lbs:
                    _weight = (32 + 45) / 2.0;
                    break;
                case WeightRange.From46to59kg_101to130lbs:
                    _weight = (46 + 59) / 2.0;
                    break;
                case WeightRange.From60to70kg_131to160lbs:
                    _weight = (60 + 70) / 2.0;
                    break;
                case WeightRange.From71to86kg_161to190lbs:
                    _weight = (71 + 86) / 2.0;
                    break;
                case WeightRange.From87to100kg_191to220lbs:
                    _weight = (87 + 100) / 2.0;
                    break;
                case WeightRange.From101to113kg_221to250lbs:
                    _weight = (101 + 113) / 2.0;
                    break;
                case WeightRange.From114to127kg_251to280lbs:
                    _weight = (114 + 127) / 2.0;
                    break;
                case WeightRange.From128to145kg_281to320lbs:
                    _weight = (128 + 145) / 2.0;
                    break;
                // The open-ended top range is given an assumed span of 15 kg, so its midpoint is
                // (146 + 161) / 2 = 153.5.
                case WeightRange.From146kgandup_321lbsandup:
                    _weight = (146 + (146 + 15)) / 2.0;
                    break;
                default:
                    throw new ArgumentException("The weight range " + range.ToString());
            }
        }

        /// <summary>
        /// A bare number is read in the unit of the given version: kilograms for 2009 and pounds
        /// for 2003. A number needs an explicit version, while a suffixed value can use Unknown.
        /// Null or empty input leaves the weight at 0, which is the same as Empty but typed as
        /// Exact.
        /// </summary>
        internal Weight(string value, HeightUnit version = HeightUnit.Unknown)
            : this()
        {
            _valueType = UnitNormalization.ValueType.Exact;


            // IsNumeric is checked first so that unit suffixes are only looked at for non-numeric
            // text.
            if (Information.IsNumeric(value))
            {
                double val = double.Parse(value, LicensingModule.Culture);
                switch (version)
                {
                    case HeightUnit.Version2009:
                        _weight = val;
                        break;
                    case HeightUnit.Version2003GeneralSpecificationSection10:
                        // Example: "150" under 2003 gives 150 * 0.45359237 = 68.04 kg.
                        _weight = val * KgPerLb;
                        break;
                    case HeightUnit.Unknown:
                        throw new ArgumentException("When parsing a value not from the input stream, an explicit version is required.");
                    default:
                        throw new ArgumentException("The version " + version.ToString() + " is not recognized for parsing.");
                }
            }
            else if (!string.IsNullOrEmpty(value))
            {

                value = value.ToUpper(LicensingModule.Culture);
                // The "LB" and "LBS" suffixes are only accepted with the 2003 layout or an Unknown
                // version.
                if (value.EndsWith("LB", StringComparison.Ordinal) || value.EndsWith("LBS", StringComparison.Ordinal))
                {
                    switch (version)
                    {
                        case HeightUnit.Unknown:
                        case HeightUnit.Version2003GeneralSpecificationSection10:
                            // Only the first three characters are parsed, so the number must be
                            // three digits or fewer. For example "150 LB" gives "150", and "95LB"
                            // gives "95L", whose unit letter is trimmed before parsing.
                            _weight = double.Parse(Strings.Left(value, 3).TrimEnd(' ', 'L', 'B'), LicensingModule.Culture) * KgPerLb;
                            break;
                        case HeightUnit.Version2009:
                        default:
                            throw new ArgumentException("The version " + version.ToString() + " is not recognized for parsing.");
                    }
                }
                else if (value.EndsWith("KG", StringComparison.Ordinal))
                {
                    switch (version)
                    {
                        case HeightUnit.Unknown:
                        case HeightUnit.Version2009:
                            // The same three-character rule applies here. For example "68 KG"
                            // gives "68".
                            _weight = double.Parse(Strings.Left(value, 3).TrimEnd(' ', 'K', 'G'), LicensingModule.Culture);
                            break;
                        default:
                            throw new ArgumentException("The version " + version.ToString() + " is not recognized for parsing.");
                    }
                }
                else
                {
                    throw new ArgumentException("Expected a two or three letter, upper-case suffix indicating kilograms or pounds. Found: " + value);
                }
            }
        }
        /// <summary>
        /// Used only to build Invalid from NaN. The value type is left at its default.
        /// </summary>
        private Weight(double kg)
            : this()
        {
            _weight = kg;
        }

        /// <summary>
        /// Gets the weight range from either this instance, or <see cref="WeightRange.Invalid"/>.
        /// </summary>
        public WeightRange Range
        {
            get
            {
                int min;
                // Rounds to whole kilograms before the range is picked. A NaN weight returns
                // Invalid before the cast is reached.
                if (double.IsNaN(_weight))
                    return WeightRange.Invalid;
                min = Kg;
                // The range edges follow the whole-kilogram bounds, so 31.4 kg rounds to 31 and
                // falls in the first range. Results below 0 or above 999 give Invalid.
                if (min >= 0 && min <= 31)
                    return WeightRange.From0to31kg_0to70lbs;
                else if (min >= 32 && min <= 45)
                    return WeightRange.From32to45kg_71to100lbs;
                else if (min >= 46 && min <= 59)
                    return WeightRange.From46to59kg_101to130lbs;
                else if (min >= 60 && min <= 70)
                    return WeightRange.From60to70kg_131to160lbs;
                else if (min >= 71 && min <= 86)
                    return WeightRange.From71to86kg_161to190lbs;
                else if (min >= 87 && min <= 100)
                    return WeightRange.From87to100kg_191to220lbs;
                else if (min >= 101 && min <= 113)
                    return WeightRange.From101to113kg_221to250lbs;
                else if (min >= 114 && min <= 127)
                    return WeightRange.From114to127kg_251to280lbs;
                else if (min >= 128 && min <= 145)
                    return WeightRange.From128to145kg_281to320lbs;
                else if (min >= 146 && min <= 999)
                    return WeightRange.From146kgandup_321lbsandup;
                else
                    return WeightRange.Invalid;

            }
        }

        /// <summary>
        /// Gets the normalized weight, in lbs.
        /// </summary>
        public int Lbs { get { return checked((int)Math.Round(_weight / KgPerLb)); } }
        /// <summary>
        /// Gets the normalized weight, in kg.
        /// </summary>
        public int Kg { get { return checked((int)Math.Round(_weight)); } }

        /// <summary>
        /// Gets the purity of this instance, as in <see cref="ValueType"/>.
        /// </summary>
        public ValueType ValueType { get { return _valueType; } }


        /// <summary>
        /// Representation of how this object is stored in the internal hashing system.
        /// </summary>
        /// <returns>
        /// A <see cref="int"/> containing the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal weights give equal hashes, and all NaN instances share one hash, which matches
            // Equals treating NaN as equal to NaN.
            int hc = 0;

            hc ^= _weight.GetHashCode();

            return hc;
        }
        /// <summary>
        /// Checks the given object against this object to determine if they represent
        /// the same mathematical thing.
        /// </summary>
        /// <param name="obj">The object to be checked.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(Object obj)
        {
            return (obj is Weight) && Equals((Weight)obj);
        }
        /// <summary>
        /// Checks the given object against this object to determine if they represent
        /// the same mathematical thing.
        /// </summary>
        /// <param name="other">The object to be checked.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Weight other)
        {
            // NaN never equals itself through ==, so this check is what makes Invalid equal to
            // Invalid.
            if (Double.IsNaN(_weight) & Double.IsNaN(other._weight))
                return true;
            // Only the stored weight is compared. A Range value and an Exact value with the same
            // kilograms count as equal.
            return _weight == other._weight;
        }

        /// <summary>
        /// Compares two instances of a <see cref="Weight"/> to see if they are the same.
        /// </summary>
        /// <param name="x">An instance of a <see cref="Weight"/>.</param>
        /// <param name="y">A second instance of a <see cref="Weight"/> to compare against x.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>true</c> if the two objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(Weight x, Weight y)
        {
            return x.Equals(y);
        }
        /// <summary>
        /// Compares two instances of a <see cref="Weight"/> to see if they are the same.
        /// </summary>
        /// <param name="x">An instance of a <see cref="Weight"/>.</param>
        /// <param name="y">A second instance of a <see cref="Weight"/> to compare against x.</param>
        /// <returns>
        /// A <see cref="bool"/> with a value of <c>false</c> if the two objects are equal; otherwise, <c>true</c>.
        /// </returns>
        public static bool operator !=(Weight x, Weight y)
        {
            return !x.Equals(y);
        }


        /// <summary>
        /// Gets the name or value as defined within the internal use of a given object.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> representing how this object is used or defined within the internals of 
        /// the object usage.
        /// </returns>
        public override string ToString()
        {
            if (!double.IsNaN(_weight))
            {
                // A weight of exactly 0 prints "Empty", including input that was parsed as zero.
                if (_weight == 0)
                    return "Empty";
                else
                    return string.Format(LicensingModule.Culture, "{0}kg ({1}lbs)", Kg, Lbs);
            }
            else
            {
                return "_InvalidInput";
            }
        }
    }
}
