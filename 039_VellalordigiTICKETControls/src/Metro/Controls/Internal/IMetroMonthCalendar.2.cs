/*
 * Declares the month calendar contract. It covers bolded dates that recur once, monthly or
 * annually, the grid of months shown, the date range and selection limits, flags for showing
 * today, and the title and trailing colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroMonthCalendar : IMetroControl
    {
        DateTime[] AnnuallyBoldedDates { get; set; }
        DateTime[] BoldedDates { get; set; }
        Size CalendarDimensions { get; set; }
        Day FirstDayOfWeek { get; set; }
        DateTime MaxDate { get; set; }
        int MaxSelectionCount { get; set; }
        DateTime MinDate { get; set; }
        /// <summary>
        /// MonthlyBoldedDates is the only Localizable member here, so in a localized form its array
        /// comes from per-culture resources.
        /// </summary>
        [Localizable(true)]
        DateTime[] MonthlyBoldedDates { get; set; }
        int ScrollChange { get; set; }
        DateTime SelectionEnd { get; set; }
        SelectionRange SelectionRange { get; set; }
        DateTime SelectionStart { get; set; }
        bool ShowToday { get; set; }
        bool ShowTodayCircle { get; set; }
        bool ShowWeekNumbers { get; set; }
        Size SingleMonthSize { get; }
        Color TitleBackColor { get; set; }
        Color TitleForeColor { get; set; }
        DateTime TodayDate { get; set; }
        bool TodayDateSet { get; }
        Color TrailingForeColor { get; set; }
    }
}
