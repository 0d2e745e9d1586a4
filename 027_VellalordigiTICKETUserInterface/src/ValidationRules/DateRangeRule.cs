/*
 * Range rule whose bounds are the current date and time minus and plus 100 years, taken once at
 * construction and stored as short date strings in the current culture.
 */
using System;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DateRangeRule : RangeRule
    {
        public DateRangeRule() : this((string)null)
        {  
        }

        public DateRangeRule(string errorMessage) : base(errorMessage)
        {
            DateTime min = DateTime.Now;
            min = min.AddYears(-100);
            Min = min.ToShortDateString();

            DateTime max = DateTime.Now;
            max = max.AddYears(100);
            Max = max.ToShortDateString();
        }
    }
}
