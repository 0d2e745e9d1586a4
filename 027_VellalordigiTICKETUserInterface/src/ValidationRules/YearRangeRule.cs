/*
 * Year rule that also limits the year to a window around the current year. The window's past and
 * future widths are read from and written to XML.
 */
using System;
using System.Diagnostics.Contracts;
using System.Security.Policy;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Class)]
    public class YearRangeRule : YearRule
    {
        private const string FUTURE_YEARS = "FutureYears";
        private const string PAST_YEARS = "PastYears";

        protected int PastYears { get; private set; }
        protected int FutureYears { get; private set; }

        public YearRangeRule()
            : this(null)
        {
        }

        public YearRangeRule(string defaultErrorFormat)
            : base(defaultErrorFormat)
        {
        }

        protected override bool GetIsValid(object value)
        {
            // The && short-circuits, so the range check runs only after the base year pattern
            // accepts the value.
            return base.GetIsValid(value) && IsValid(value, PastYears, FutureYears);
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(PAST_YEARS, PastYears);
            writer.AddItem(FUTURE_YEARS, FutureYears);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case PAST_YEARS:
                    PastYears = reader.ReadElementContentAsInt();
                    break;
                case FUTURE_YEARS:
                    FutureYears = reader.ReadElementContentAsInt();
                    break;
                default:
                    // Any element other than the two widths is rejected.
                    throw XmlReaderExtends.CreateUnexpectedElementException(reader);
            }
        }

        /// <summary>
        /// An int is used as is, a DateTime by its Year, and anything else by parsing its text as
        /// an int, which throws FormatException for non-numeric text.
        /// </summary>
        internal static bool IsValid(object year, int pastYears, int futureYears)
        {
            int y;
            if (year is int)
            {
                y = (int) year;
            }
            else if (year is DateTime)
            {
                y = ((DateTime) year).Year;
            }
            else
            {
                y = int.Parse(year.ToString());
            }
            return IsValid(y, pastYears, futureYears);
        }

        internal static bool IsValid(int year, int pastYears, int futureYears)
        {
            int minimum, maximum;

            DateTime value = DateTime.Today;

            // With current year Y, pastYears 2 and futureYears 3 give minimum Y-2 and maximum Y+3,
            // so only Y-1 through Y+2 pass.
            value = value.AddYears(-pastYears);
            minimum = value.Year;

            value = DateTime.Today;
            value = value.AddYears(futureYears);
            maximum = value.Year;

            // Both bounds are exclusive, so with both widths at zero no year passes.
            return year > minimum && year < maximum;
        }
    }
}
