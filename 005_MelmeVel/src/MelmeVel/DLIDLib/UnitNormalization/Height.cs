/*
 * Normalizes a height given as text into one double of centimeters, from which inches, whole
 * centimeters, meters and a feet-and-inches string are derived. The internal constructor chooses a
 * path by the shape of the text: two fixed patterns read as feet plus inches, numeric text
 * interpreted through the HeightUnit hint, and text ending in one of two unit suffixes. Rejected
 * input throws ArgumentException with a formatted message. Empty holds 0 cm and Invalid holds NaN,
 * and Equals treats two NaN values as equal so that Invalid compares equal to itself.
 */
namespace MelmeVel.DLIDLib.UnitNormalization
{
    using MelmeVel.DLIDLib.IdentificationTypes;
    using DriverLicense;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;

    public struct Height : IEquatable<Height>
    {
        private const double CentimetersPerInch = 2.54;
        private double centimeters;
        public static readonly Height Empty;
        public static readonly Height Invalid = new Height(double.NaN);

        internal Height(string Height, HeightUnit Format = HeightUnit.Unknown)
        {
            object[] args;
            this = new Height();
            if (LikeOperator.LikeString(Height, EmbeddedResources.hz(0x35d9), CompareMethod.Text) || LikeOperator.LikeString(Height, EmbeddedResources.hz(0x35e8), CompareMethod.Text))
            {
                // A match of either pattern takes the first character as feet and everything from
                // index 2 as inches: a first character 5 and "11" from index 2 give (5 × 12 + 11)
                // × 2.54 = 180.34 cm.
                this.centimeters = ((double.Parse(Conversions.ToString(Height[0]), LicensingModule.Culture) * 12.0) + double.Parse(Height.Substring(2), LicensingModule.Culture)) * CentimetersPerInch;
            }
            else if (Versioned.IsNumeric(Height))
            {
                // LicensingModule.Culture decides the decimal separator for every parse in this
                // constructor.
                double number = double.Parse(Height, LicensingModule.Culture);
                switch (Format)
                {
                    case HeightUnit.Centimeters:
                        this.centimeters = number;
                        break;

                    case HeightUnit.Inches:
                        // For Inches, 0 to 84 is read as plain inches, 85 to 214 is rejected, and
                        // a three-character value from 215 to 999 is one feet digit plus two inch
                        // digits, so "511" gives (5 × 12 + 11) × 2.54 = 180.34 cm. Values outside
                        // these ranges, such as 84.5 or 1000, set nothing and leave 0 cm.
                        if ((number >= 0.0) && (number <= 84.0))
                        {
                            this.centimeters = number * CentimetersPerInch;
                        }
                        else
                        {
                            if ((number >= 85.0) && (number <= 214.0))
                            {
                                args = new object[] { Height, EmbeddedResources.hz(0x363c) };
                                throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                            }
                            if (((number >= 215.0) && (number <= 999.0)) && (Height.Length == 3))
                            {
                                // Substring(1) is the last two digits, and inch values above 11,
                                // as in "572", are rejected.
                                int inches = int.Parse(Height.Substring(1), LicensingModule.Culture);
                                if ((inches >= 0) && (inches <= 11))
                                {
                                    this.centimeters = ((double.Parse(Conversions.ToString(Height[0]), LicensingModule.Culture) * 12.0) + double.Parse(Height.Substring(1, 2), LicensingModule.Culture)) * CentimetersPerInch;
                                }
                                else
                                {
                                    args = new object[] { Height, EmbeddedResources.hz(0x368d) };
                                    throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                                }
                            }
                        }
                        break;

                    case HeightUnit.FeetInches:
                        // A two-character value is widened by inserting a fixed string at index 1
                        // before the three-character checks.
                        if (Height.Length == 2)
                        {
                            Height = Height.Insert(1, EmbeddedResources.hz(0x2818));
                        }
                        if (Height.Length == 3)
                        {
                            int inches = int.Parse(Height.Substring(1), LicensingModule.Culture);
                            if ((inches >= 0) && (inches <= 11))
                            {
                                // Feet and inches are summed as integers before the 2.54 factor is
                                // applied; for example, "600" gives 72 × 2.54 = 182.88 cm.
                                this.centimeters = ((int.Parse(Conversions.ToString(Height[0]), LicensingModule.Culture) * 12) + int.Parse(Height.Substring(1, 2), LicensingModule.Culture)) * CentimetersPerInch;
                            }
                            else if (Operators.CompareString(Height.Substring(0, 1), EmbeddedResources.hz(0x2818), false) == 0)
                            {
                                this.centimeters = int.Parse(Height.Substring(1), LicensingModule.Culture) * CentimetersPerInch;
                            }
                            else
                            {
                                args = new object[] { Height, EmbeddedResources.hz(0x36b6) + Format.ToString() + EmbeddedResources.hz(0xb77) };
                                throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                            }
                        }
                        else
                        {
                            args = new object[] { Height, EmbeddedResources.hz(0x36db) + Format.ToString() + EmbeddedResources.hz(0xb77) };
                            throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                        }
                        break;

                    case HeightUnit.Unknown:
                        // With no unit hint the magnitude decides: 0 to 84 is inches, 85 to 214 is
                        // centimeters, and 215 to 999 in three characters is feet and inches. For
                        // example, 70 gives 177.8 cm and 180 stays 180 cm, while a value between
                        // ranges, such as 84.5, leaves 0 cm.
                        if ((number >= 0.0) && (number <= 84.0))
                        {
                            this.centimeters = number * CentimetersPerInch;
                        }
                        else if ((number >= 85.0) && (number <= 214.0))
                        {
                            this.centimeters = number;
                        }
                        else if (((number >= 215.0) && (number <= 999.0)) && (Height.Length == 3))
                        {
                            int inches = int.Parse(Height.Substring(1), LicensingModule.Culture);
                            if ((inches >= 0) && (inches <= 11))
                            {
                                this.centimeters = ((double.Parse(Conversions.ToString(Height[0]), LicensingModule.Culture) * 12.0) + double.Parse(Height.Substring(1, 2), LicensingModule.Culture)) * CentimetersPerInch;
                            }
                            else
                            {
                                args = new object[] { Height, EmbeddedResources.hz(0x3704) };
                                throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                            }
                        }
                        break;

                    default:
                        throw new ArgumentException(EmbeddedResources.hz(0x3741) + Format.ToString());
                }
            }
            else if (!string.IsNullOrEmpty(Height))
            {
                Height = Height.ToUpper(LicensingModule.Culture);
                // Left(Length − 2) drops the last two characters as the unit, and TrimEnd with an
                // empty array removes whitespace before it. This suffix accepts only the Unknown
                // and Inches hints.
                if (Height.EndsWith(EmbeddedResources.hz(0x3766), StringComparison.OrdinalIgnoreCase))
                {
                    switch (Format)
                    {
                        case HeightUnit.Unknown:
                        case HeightUnit.Inches:
                            this.centimeters = double.Parse(Microsoft.VisualBasic.Strings.Left(Height, Height.Length - 2).TrimEnd(new char[0]), LicensingModule.Culture) * CentimetersPerInch;
                            break;

                        default:
                            throw new ArgumentException(EmbeddedResources.hz(0x3741) + Format.ToString());
                    }
                }
                else if (Height.EndsWith(EmbeddedResources.hz(0x376b), StringComparison.OrdinalIgnoreCase))
                {
                    switch (Format)
                    {
                        case HeightUnit.Unknown:
                        case HeightUnit.Centimeters:
                            // The centimeter suffix accepts only the Unknown and Centimeters
                            // hints.
                            this.centimeters = double.Parse(Microsoft.VisualBasic.Strings.Left(Height, Height.Length - 2).TrimEnd(new char[0]), LicensingModule.Culture);
                            break;

                        default:
                            throw new ArgumentException(EmbeddedResources.hz(0x3741) + Format.ToString());
                    }
                }
                else
                {
                    // Non-numeric text with neither suffix is rejected.
                    args = new object[] { Height, EmbeddedResources.hz(0x3770) };
                    throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35f5), args));
                }
            }
        }

        private Height(double Cm)
        {
            this = new Height();
            this.centimeters = Cm;
        }

        public int Inches
        {
            get
            {
                // Math.Round uses banker's rounding here, so 70.5 inches rounds to 70 and 71.5
                // rounds to 72.
                return (int) Math.Round(this.centimeters / CentimetersPerInch);
            }
        }
        public int Cm
        {
            get
            {
                return (int) Math.Round(this.centimeters);
            }
        }
        public string Imperial
        {
            get
            {
                // The fractional inch is snapped to quarters: 0.125 to 0.375 adds a quarter, up to
                // 0.625 a half, up to 0.875 three quarters, and from 0.876 a whole inch, while
                // anything below 0.125 is dropped. For 180 cm, 70.866 inches becomes 70 + 0.75 =
                // 70.75, giving 5 feet and 10.75 inches.
                double totalInches = Math.Floor(this.centimeters / CentimetersPerInch);
                double fraction = (this.centimeters / CentimetersPerInch) - totalInches;
                if ((fraction >= 0.876) && (fraction <= 1.0))
                {
                    totalInches++;
                }
                else if ((fraction >= 0.626) && (fraction <= 0.875))
                {
                    totalInches += 0.75;
                }
                else if ((fraction >= 0.376) && (fraction <= 0.625))
                {
                    totalInches += 0.5;
                }
                else if ((fraction >= 0.125) && (fraction <= 0.375))
                {
                    totalInches += 0.25;
                }
                int feet = (int) Math.Round(Math.Floor(totalInches / 12.0));
                double inches = totalInches % 12.0;
                return string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x359a), new object[] { feet, inches });
            }
        }
        public decimal Meters
        {
            get
            {
                // The value is converted to decimal and rounded to two places, so 180.34 cm gives
                // 1.80 m. new decimal(double.NaN) throws, which is why ToString tests for NaN
                // before calling this.
                decimal d = new decimal(this.centimeters / 100.0);
                return decimal.Round(d, 2);
            }
        }
        public override int GetHashCode()
        {
            int hash = 0;
            return (hash ^ this.centimeters.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            bool equal;
            if ((obj is Height) && this.Equals((Height) obj))
            {
                equal = true;
            }
            else
            {
                equal = false;
            }
            return equal;
        }

        public bool Equals(Height other)
        {
            bool equal;
            // NaN never equals NaN under ==, so this case is handled explicitly to make Invalid
            // equal to Invalid.
            if (double.IsNaN(this.centimeters) && double.IsNaN(other.centimeters))
            {
                equal = true;
            }
            else
            {
                equal = this.centimeters == other.centimeters;
            }
            return equal;
        }

        public static bool operator ==(Height x, Height y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(Height x, Height y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            // NaN yields one fixed text and exactly zero, which includes Empty and input that set
            // nothing, yields another; only other values go through Meters and Imperial.
            if (!double.IsNaN(this.centimeters))
            {
                if (this.centimeters == 0.0)
                {
                    return EmbeddedResources.hz(0x133a);
                }
                return string.Format(LicensingModule.Culture, EmbeddedResources.hz(0x35b5), new object[] { this.Meters, this.Imperial });
            }
            return EmbeddedResources.hz(0x35ca);
        }
    }
}
