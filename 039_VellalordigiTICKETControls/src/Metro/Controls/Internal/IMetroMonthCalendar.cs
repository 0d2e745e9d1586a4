/*
 * Defines the contract for a Metro control that also exposes the standard month-calendar
 * properties: bolded dates, date range and selection, today display, week numbers and title and
 * trailing colours. It extends IMetroControl with these members.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>
	/// MetroMonthCalendar meets these members through the public properties it inherits from
	/// MonthCalendar, so it needs no code of its own for them.
	/// </summary>
	internal interface IMetroMonthCalendar
		: IMetroControl
	{
		DateTime[] AnnuallyBoldedDates { get; set; }
		DateTime[] BoldedDates { get; set; }
		Size CalendarDimensions { get; set; }
		Day FirstDayOfWeek { get; set; }
		DateTime MaxDate { get; set; }
		Int32 MaxSelectionCount { get; set; }
		DateTime MinDate { get; set; }
		DateTime[] MonthlyBoldedDates { get; set; }
		Int32 ScrollChange { get; set; }
		DateTime SelectionEnd { get; set; }
		SelectionRange SelectionRange { get; set; }
		DateTime SelectionStart { get; set; }
		Boolean ShowToday { get; set; }
		Boolean ShowTodayCircle { get; set; }
		Boolean ShowWeekNumbers { get; set; }
		Size SingleMonthSize { get; }
		Color TitleBackColor { get; set; }
		Color TitleForeColor { get; set; }
		DateTime TodayDate { get; set; }
		Boolean TodayDateSet { get; }
		Color TrailingForeColor { get; set; }
	}
}
