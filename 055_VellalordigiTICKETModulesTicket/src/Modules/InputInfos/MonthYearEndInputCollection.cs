using System;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// A month and year input pair whose date is the last day of that month (an expiration).
    /// </summary>
    public class MonthYearEndInputCollection : MonthYearInputCollection
    {
        public MonthYearEndInputCollection(IInputElementsController controller, string container, string monthName, string yearName)
            : base(controller, container, monthName, yearName)
        { }

        protected override int GetDay(int month, int year)
        {
            return DateTime.DaysInMonth(year, month);
        }
    }
}
