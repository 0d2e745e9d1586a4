/*
 * Wraps a native Windows month-calendar window and keeps its selection, date range, styles, colors
 * and bold days in step through the Win32 helper calls. Most properties read and write the native
 * state directly. The range and selection setters first validate, then clamp to MaxSelectionCount
 * and the allowed range, push the result and raise DateChanged. Bold days come from three sources
 * (specific dates, twelve month-of-year masks and one monthly mask), which are merged into a
 * pinned MONTHDAYSTATE buffer when the control asks for day state through a reflected WM_NOTIFY
 * routed by the filters registered in the constructor. Size follows the grid of months:
 * GetMinReqRect scales one month's size to the rows-by-columns grid, and SetBoundsCore snaps
 * requested bounds to whole months.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Native;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
    /// <summary>
    /// Represents a Windows Calendar control.
    /// </summary>
    internal class NativeMonthCalendarControl : NativeControlBase
    {
        /// <summary>
        /// BACK, FORE, TITLE_BACK, TITLE_FORE and TRAILING_FORE are color slot indexes passed to
        /// MonthCal_GetColor and MonthCal_SetColor; the names say which part of the calendar each
        /// slot colors.
        /// </summary>
        private const Int32 BACK_COLOR_INDEX = 4;
        private const Int32 DEFAULT_MAX_SELECTION_COUNT = 7;
        /// <summary>
        /// EXTRA_PADDING and the two INSERT sizes are the pixel amounts GetMinReqRect adds around
        /// the grid and between adjacent months.
        /// </summary>
        private const Int32 EXTRA_PADDING = 2;
        private const Int32 FORE_COLOR_INDEX = 1;
        private const Int32 INSERT_HEIGHT_SIZE = 6;
        private const Int32 INSERT_WIDTH_SIZE = 6;
        /// <summary>
        /// Upper bound that the ScrollChange setter accepts, in months per scroll step.
        /// </summary>
        private const Int32 MAX_SCROLL_CHANGE = 20000;
        /// <summary>
        /// Caps the number of months in CalendarDimensions; the setter shrinks a grid until Width *
        /// Height is at most this value.
        /// </summary>
        private const Int32 MINIMUM_ALLOC_SIZE = 12;
        private const Int32 MONTHS_IN_YEAR = 12;
        private const Int32 TITLE_BACK_COLOR_INDEX = 2;
        private const Int32 TITLE_FORE_COLOR_INDEX = 3;
        private const Int32 TRAILING_FORE_COLOR_INDEX = 5;

        /// <summary>
        /// Specific dates to bold on every year; the matching flags live in _MonthsOfYear, so the
        /// list and the masks must be changed together.
        /// </summary>
        private List<DateTime> _AnnuallyBoldedDates = new List<DateTime>();
        /// <summary>
        /// Last view reported by MCN_VIEWCHANGE, used to raise OnViewChanged only when the view
        /// actually changes.
        /// </summary>
        private MCMV _CurrentView;
        /// <summary>
        /// Specific dates to bold; they are turned into per-month masks only when the control
        /// requests day state, in CalculateDateState.
        /// </summary>
        private List<DateTime> _BoldedDates = new List<DateTime>();
        /// <summary>
        /// Width is the number of month columns and Height the number of month rows; both start at
        /// 1.
        /// </summary>
        private Size _Dimensions = new Size(1, 1);
        /// <summary>
        /// One day mask applied to every displayed month, filled from _MonthlyBoldedDates by day of
        /// month.
        /// </summary>
        private MONTHDAYSTATE _DatesToBoldMonthly;
        /// <summary>
        /// Holds the MONTHDAYSTATE array whose address was handed to the control; it stays pinned
        /// until it is replaced or freed in Dispose, so the native side keeps a valid pointer.
        /// </summary>
        private GCHandle _DaysToBoldBuffer = default(GCHandle);
        private List<DateTime> _MonthlyBoldedDates = new List<DateTime>();
        /// <summary>
        /// One mask per month of the year, indexed by Month - 1, for the annually bolded dates.
        /// </summary>
        private MONTHDAYSTATE[] _MonthsOfYear = new MONTHDAYSTATE[MONTHS_IN_YEAR];
        private Boolean _RightToLeftLayout = false;
        /// <summary>
        /// Only used once TodayDateSet is true; until then TodayDate reads the control's own today
        /// value.
        /// </summary>
        private DateTime _TodayDate = DateTime.Now.Date;

        /// <summary>
        /// Sets up the native control in order: a one-day selection on the current date, the
        /// default selection limit, the grid size, and a range clamped to the DateTimePicker
        /// limits. The message filters are registered last. They route WM_GETDLGCODE and reflected
        /// WM_NOTIFY to this object.
        /// </summary>
        public NativeMonthCalendarControl(IntPtr hWnd) : base(hWnd) {
            TabStop = true;

            Win32.MonthCal_SetSelRange(Handle, DateTime.Now.Date, DateTime.Now.Date);
            MaxSelectionCount = DEFAULT_MAX_SELECTION_COUNT;
            UpdateSize();
            Range = new DateRange(EffectiveMinDate(DateTime.MinValue), EffectiveMaxDate(DateTime.MaxValue));

            MessageRouter.Add(Messages.DelegateMessageFilter.Create((int)WM.WM_GETDLGCODE, WmGetDlgCode));
            MessageRouter.Add(Messages.DelegateMessageFilter.Create((int)WM.WM_REFLECT + (int)WM.WM_NOTIFY, WmReflectCommand));
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler BackgroundImageChanged;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler BackgroundImageLayoutChanged;
        public event DateRangeEventHandler DateChanged;
        public event DateRangeEventHandler DateSelected;
        public event EventHandler RightToLeftLayoutChanged;

        /// <summary>
        /// Returns a copy of the list, so changing the returned array does not change the bolded
        /// dates.
        /// </summary>
        public DateTime[] AnnuallyBoldedDates {
            get {
                return _AnnuallyBoldedDates.ToArray();
            }
            set {
                _AnnuallyBoldedDates.Clear();

                // Clears all twelve month masks first, so assigning null or an empty array removes
                // every annual bold day.
                for (Int32 monthOfYear = 0; monthOfYear < MONTHS_IN_YEAR; monthOfYear++) _MonthsOfYear[monthOfYear] = default(MONTHDAYSTATE);

                if (value != null && value.Length > 0) {
                    _AnnuallyBoldedDates.AddRange(value);
                    // Only month and day are used; a date in any year sets the flag for that day
                    // in its month's mask.
                    foreach (DateTime date in value) _MonthsOfYear[date.Month - 1][date.Day] = true;
                }
            }
        }

        public Image BackgroundImage { get; set; }

        public ImageLayout BackgroundImageLayout { get; set; }

        public DateTime[] BoldedDates {
            get {
                return _BoldedDates.ToArray();
            }
            set {
                _BoldedDates.Clear();
                // Null or empty leaves the list cleared.
                if (value != null && value.Length != 0) {
                    _BoldedDates.AddRange(value);
                }
                RecreateHandle();
            }
        }

        /// <summary>
        /// Assigning an unchanged size does nothing, so the argument check below only runs for a
        /// new value.
        /// </summary>
        public Size CalendarDimensions {
            get {
                return _Dimensions;
            }
            set {
                if (!_Dimensions.Equals(value)) {
                    if (value.Width < 1 || value.Height < 1) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    // Trims the larger side one step at a time until the grid holds at most 12
                    // months. Example: 5x4 (20) becomes 4x4 (16), then 3 rows because equal sides
                    // shrink Height, giving 4x3 = 12.
                    while (value.Width * value.Height > MINIMUM_ALLOC_SIZE) {
                        if (value.Width > value.Height)
                            value.Width -= 1;
                        else
                            value.Height -= 1;
                    }
                    // After trimming, the result may equal the current grid, in which case no
                    // resize is done.
                    if (_Dimensions.Width != value.Width || _Dimensions.Height != value.Height) {
                        _Dimensions.Width = value.Width;
                        _Dimensions.Height = value.Height;
                        UpdateSize();
                    }
                }
            }
        }

        /// <summary>
        /// Shares _DaysToBoldBuffer with MncGetDayState, so after the control next requests day
        /// state the getter returns the array computed there, not the one assigned here.
        /// </summary>
        public MONTHDAYSTATE[] DaysToBold {
            get {
                return _DaysToBoldBuffer.IsAllocated ? (MONTHDAYSTATE[])_DaysToBoldBuffer.Target : null;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                if (value.Length == 0) {
                    throw new ArgumentException("value");
                }
                // Frees the previously pinned array before pinning the caller's array, which is
                // then passed to the control by length.
                if (_DaysToBoldBuffer.IsAllocated) {
                    _DaysToBoldBuffer.Free();
                }
                _DaysToBoldBuffer = GCHandle.Alloc(value, GCHandleType.Pinned);
                Win32.MonthCal_SetDayState(Handle, value.Length, value);
            }
        }

        protected override System.Windows.Forms.Padding DefaultMargin {
            get {
                return new System.Windows.Forms.Padding(9);
            }
        }

        /// <summary>
        /// Uses the current grid without changing it (both update flags false).
        /// </summary>
        protected override Size DefaultSize {
            get {
                return GetMinReqRect(0, false, false);
            }
        }

        public Day FirstDayOfWeek {
            get {
                return Win32.MonthCal_GetFirstDayOfWeek(Handle);
            }
            set {
                if (FirstDayOfWeek != value) {
                    Win32.MonthCal_SetFirstDayOfWeek(Handle, value);
                    OnFirstDayOfWeekChanged();
                }
            }
        }

        /// <summary>
        /// Values past the DateTimePicker maximum are clamped before comparing, so setting
        /// DateTime.MaxValue gives the control's maximum.
        /// </summary>
        public DateTime MaxDate {
            get {
                return Range.End;
            }
            set {
                value = EffectiveMaxDate(value);
                DateRange range = Range;
                if (range.End != value) {
                    // A maximum below the current minimum is rejected; otherwise SetRange keeps
                    // the minimum and may pull the selection inside the new end.
                    if (value < range.Start) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    SetRange(default(DateTime?), value);
                }
            }
        }

        public Int32 MaxSelectionCount {
            get {
                return Win32.MonthCal_GetMaxSelCount(Handle);
            }
            set {
                // Must be at least 1; the native call can still refuse a value, which throws
                // ArgumentException.
                if (value < 1) {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (MaxSelectionCount != value) {
                    if (!Win32.MonthCal_SetMaxSelCount(Handle, value)) {
                        throw new ArgumentException("value");
                    }
                    OnMaxSelectionCountChanged();
                }
            }
        }

        private Int32 MaxTodayWidth {
            get {
                return Win32.MonthCal_GetMaxTodayWidth(Handle);
            }
        }

        /// <summary>
        /// The value is clamped up to the DateTimePicker minimum before it is compared and
        /// validated.
        /// </summary>
        public DateTime MinDate {
            get {
                return Range.Start;
            }
            set {
                value = EffectiveMinDate(value);
                DateRange range = Range;
                // A minimum above the current maximum is rejected; SetRange keeps the maximum and
                // may move the selection.
                if (range.Start != value) {
                    if (value > range.End) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value < DateTimePicker.MinimumDateTime) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    SetRange(value, default(DateTime?));
                }
            }
        }

        /// <summary>
        /// Only the day of month of each date matters; all dates are OR-ed into one mask shared by
        /// every month.
        /// </summary>
        public DateTime[] MonthlyBoldedDates {
            get {
                return _MonthlyBoldedDates.ToArray();
            }
            set {
                _MonthlyBoldedDates.Clear();
                _DatesToBoldMonthly = default(MONTHDAYSTATE);
                if (value != null && value.Length != 0) {
                    _MonthlyBoldedDates.AddRange(value);
                    foreach (DateTime date in value) _DatesToBoldMonthly[date.Day] = true;
                }
                RecreateHandle();
            }
        }

        public System.Windows.Forms.Padding Padding { get; set; }

        /// <summary>
        /// Read from the native control on every access; setting it goes through SetRange, which
        /// also clamps the selection.
        /// </summary>
        private DateRange Range {
            get {
                DateTime minDate;
                DateTime maxDate;
                Win32.MonthCal_GetRange(Handle, out minDate, out maxDate);
                return new DateRange(minDate, maxDate);
            }
            set {
                SetRange(value.Start, value.End);
            }
        }

        public RightToLeft RightToLeft { get; set; }

        public virtual Boolean RightToLeftLayout {
            get {
                return _RightToLeftLayout;
            }
            set {
                if (value != _RightToLeftLayout) {
                    _RightToLeftLayout = value;
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Accepts 0 through MAX_SCROLL_CHANGE; out-of-range values throw only when they differ
        /// from the current setting.
        /// </summary>
        public Int32 ScrollChange {
            get {
                return Win32.MonthCal_GetMonthDelta(Handle);
            }
            set {
                if (ScrollChange != value) {
                    if (value < 0) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value > MAX_SCROLL_CHANGE) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    Win32.MonthCal_SetMonthDelta(Handle, value);
                    OnScrollChangeChange();
                }
            }
        }

        /// <summary>
        /// Setting the end keeps the start unless the start falls after the new end or the span is
        /// too long. Example: MaxSelectionCount 7, start on day 1, end set to day 20: 19 days &gt;=
        /// 7, so start becomes day 20 - 6 = day 14, a 7-day selection.
        /// </summary>
        public DateTime SelectionEnd {
            get {
                return SelectionRange.End;
            }
            set {
                SelectionRange range = SelectionRange;
                if (range.End != value) {
                    if (value < MinDate) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value > MaxDate) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    SelectionRange value2 = new SelectionRange(range.Start, value);
                    // A start after the new end is pulled to the end, giving a one-day selection.
                    if (value2.Start > value) {
                        value2.Start = value;
                    }
                    Int32 maxSelectionCount = MaxSelectionCount;
                    if ((value - value2.Start).Days >= maxSelectionCount) {
                        value2.Start = value.AddDays(1 - maxSelectionCount);
                    }
                    Win32.MonthCal_SetSelRange(Handle, value2.Start, value2.End);
                    OnSelectionRangeChanged(value2);
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the native control does not return a selection.
        /// </summary>
        public SelectionRange SelectionRange {
            get {
                DateTime minDate;
                DateTime maxDate;
                if (!Win32.MonthCal_GetSelRange(Handle, out minDate, out maxDate)) {
                    throw new InvalidOperationException();
                }
                return new SelectionRange(minDate, maxDate);
            }
            set {
                SelectionRange range = SelectionRange;
                if (range.Start != value.Start || range.End != value.End) {
                    // A reversed range collapses to its start; the adjustments in this setter are
                    // made on the passed SelectionRange object itself.
                    if (value.Start > value.End) {
                        value.End = value.Start;
                    }
                    DateRange dateRange = Range;
                    // Each bound must lie inside Range; comparing Ticks compares the full date and
                    // time.
                    if (value.Start.Ticks < dateRange.Start.Ticks) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value.Start.Ticks > dateRange.End.Ticks) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value.End.Ticks < dateRange.Start.Ticks) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value.End.Ticks > dateRange.End.Ticks) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    Int32 maxSelectionCount = MaxSelectionCount;
                    // Too long a span is shortened from the side that moved. If Start matches the
                    // current start, the end is kept and Start moves. Example: count 7, current
                    // day 1..1, new day 1..15: 14 >= 7 and the start is unchanged, so the result
                    // is day 9..15. Otherwise the start is kept and End becomes Start + 6 days.
                    if ((value.End - value.Start).Days >= maxSelectionCount) {
                        if (value.Start.Ticks == range.Start.Ticks) {
                            value.Start = value.End.AddDays(1 - maxSelectionCount);
                        } else {
                            value.End = value.Start.AddDays(maxSelectionCount - 1);
                        }
                    }
                    // After trimming, the value may equal the current selection, so nothing is
                    // sent and no event is raised.
                    if (range.Start != value.Start || range.End != value.End) {
                        Win32.MonthCal_SetSelRange(Handle, value.Start, value.End);
                        OnSelectionRangeChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the start keeps the end unless the end falls before the new start or the span
        /// exceeds MaxSelectionCount, in which case End becomes start + count - 1 days.
        /// </summary>
        public DateTime SelectionStart {
            get {
                return SelectionRange.Start;
            }
            set {
                SelectionRange range = SelectionRange;
                if (range.Start != value) {
                    DateRange dateRange = Range;
                    if (value < dateRange.Start) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (value > dateRange.End) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    SelectionRange value2 = new SelectionRange(value, range.End);
                    if (value2.End < value) {
                        value2.End = value;
                    }
                    Int32 maxSelectionCount = MaxSelectionCount;
                    if ((value2.End - value).Days >= maxSelectionCount) {
                        value2.End = value.AddDays(maxSelectionCount - 1);
                    }
                    Win32.MonthCal_SetSelRange(Handle, value2.Start, value2.End);
                    OnSelectionRangeChanged(value2);
                }
            }
        }

        /// <summary>
        /// The control has a style bit that hides the today line; IsNoStyleSet reports true while
        /// that bit is clear, so true means the today line is shown.
        /// </summary>
        public Boolean ShowToday {
            get {
                return IsNoStyleSet(MCS.NOTODAY);
            }
            set {
                // SetNoStyle returns true only when the bit actually changed, so the size is
                // recomputed only then.
                if (SetNoStyle(MCS.NOTODAY, value)) UpdateSize();
            }
        }

        /// <summary>
        /// Same inverted style logic as ShowToday, for the circle around today's date.
        /// </summary>
        public Boolean ShowTodayCircle {
            get {
                return IsNoStyleSet(MCS.NOTODAYCIRCLE);
            }
            set {
                if (SetNoStyle(MCS.NOTODAYCIRCLE, value)) UpdateSize();
            }
        }

        /// <summary>
        /// A normal style bit: true when the week-number style is set; turning it on or off changes
        /// the size.
        /// </summary>
        public Boolean ShowWeekNumbers {
            get {
                return IsStyleSet(MCS.WEEKNUMBERS);
            }
            set {
                if (SetStyle(MCS.WEEKNUMBERS, value)) UpdateSize();
            }
        }

        /// <summary>
        /// The minimum rectangle the control reports for one month, including the today line when
        /// shown; GetMinReqRect scales it to the grid.
        /// </summary>
        public Size SingleMonthSize {
            get {
                Rectangle rect = default(Rectangle);
                Win32.MonthCal_GetMinReqRect(Handle, out rect);
                return rect.Size;
            }
        }

        public Boolean TabStop { get; set; }

        public String Text { get; set; }

        /// <summary>
        /// Color.Empty is rejected; an equal color is not sent again.
        /// </summary>
        public Color TitleBackColor {
            get {
                return Win32.MonthCal_GetColor(Handle, TITLE_BACK_COLOR_INDEX);
            }
            set {
                if (value.IsEmpty) {
                    throw new ArgumentException("value");
                }
                if (TitleBackColor != value)
                    Win32.MonthCal_SetColor(Handle, TITLE_BACK_COLOR_INDEX, value);
            }
        }

        public Color TitleForeColor {
            get {
                return Win32.MonthCal_GetColor(Handle, TITLE_FORE_COLOR_INDEX);
            }
            set {
                if (value.IsEmpty) {
                    throw new ArgumentException("value");
                }
                if (TitleForeColor != value)
                    Win32.MonthCal_SetColor(Handle, TITLE_FORE_COLOR_INDEX, value);
            }
        }

        /// <summary>
        /// Without an explicit today date the control's own today value is read and its time part
        /// removed.
        /// </summary>
        public DateTime TodayDate {
            get {
                DateTime value = default(DateTime);
                if (TodayDateSet) {
                    return _TodayDate;
                }
                Win32.MonthCal_GetToday(Handle, out value);
                return value.Date;
            }
            set {
                // Validates against the current Range only when the value differs or no today date
                // was set yet; only the date part is stored.
                if (!TodayDateSet || DateTime.Compare(value, _TodayDate) != 0) {
                    DateRange range = Range;
                    if (DateTime.Compare(value, range.Start) < 0) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    if (DateTime.Compare(value, range.End) > 0) {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    _TodayDate = value.Date;
                    TodayDateSet = true;
                    UpdateTodayDate();
                }
            }
        }

        /// <summary>
        /// Becomes true on the first successful TodayDate assignment and is never reset by the code
        /// here.
        /// </summary>
        public Boolean TodayDateSet { get; private set; } = false;

        /// <summary>
        /// Color of the days from neighbouring months; empty colors are rejected.
        /// </summary>
        public Color TrailingForeColor {
            get {
                return Win32.MonthCal_GetColor(Handle, TRAILING_FORE_COLOR_INDEX);
            }
            set {
                if (value.IsEmpty) {
                    throw new ArgumentException("value");
                }
                if (TrailingForeColor != value)
                    Win32.MonthCal_SetColor(Handle, TRAILING_FORE_COLOR_INDEX, value);
            }
        }

        /// <summary>
        /// Duplicates are allowed; RemoveAnnuallyBoldedDate checks for remaining entries with the
        /// same day and month before clearing the flag.
        /// </summary>
        public void AddAnnuallyBoldedDate(DateTime date) {
            _AnnuallyBoldedDates.Add(date);
            _MonthsOfYear[date.Month - 1][date.Day] = true;
        }

        public void AddBoldedDate(DateTime date) {
            // Skips a date equal to one already in the list, including the time part.
            if (!_BoldedDates.Contains(date)) _BoldedDates.Add(date);
        }

        /// <summary>
        /// Duplicates are allowed, as with annual dates; only the day of month sets the shared
        /// mask.
        /// </summary>
        public void AddMonthlyBoldedDate(DateTime date) {
            _MonthlyBoldedDates.Add(date);
            _DatesToBoldMonthly[date.Day] = true;
        }

        /// <summary>
        /// Ignores the year, matching how annual and monthly bold dates are stored.
        /// </summary>
        private Boolean CompareDayAndMonth(DateTime t1, DateTime t2) {
            return t1.Day == t2.Day && t1.Month == t2.Month;
        }

        /// <summary>
        /// true asks for the fully visible months; false asks for the day-state range, which also
        /// covers partly shown months and is what CalculateDateState indexes.
        /// </summary>
        public SelectionRange GetDisplayRange(Boolean visible) {
            DateTime minDate;
            DateTime maxDate;
            Win32.GMR range = (visible ? Win32.GMR.VISIBLE : Win32.GMR.DAYSTATE);
            Win32.MonthCal_GetMonthRange(Handle, range, out minDate, out maxDate);
            return new SelectionRange(minDate, maxDate);
        }

        /// <summary>
        /// Converts a requested length into whole months and returns the size for the current grid.
        /// todayHeight is the height of the today line and monthHeight is one month without it.
        /// Example: a 160x150 month, 16-pixel text and ShowToday give todayHeight=20 and
        /// monthHeight=130. A height of 420 gives
        /// (420-20+6)/136 = 2 rows, which is (136*2-6+20)+2 = 288 pixels. A width of 500 gives
        /// 498/160 = 3 columns, which is 166*3-6+2 = 494 pixels. With both flags false the grid is
        /// left as is.
        /// </summary>
        private Size GetMinReqRect(Int32 newDimensionLength, Boolean updateRows, Boolean updateCols) {
            Size result = SingleMonthSize;
            // The today line height is derived from the measured height of a short date in the
            // current font, plus 4 pixels.
            Size textSize = TextRenderer.MeasureText(DateTime.Now.ToShortDateString(), Font);
            Int32 todayHeight = textSize.Height + 4;
            Int32 monthHeight = result.Height;
            if (ShowToday) {
                monthHeight -= todayHeight;
            }
            if (updateRows) {
                Int32 value = (newDimensionLength - todayHeight + INSERT_HEIGHT_SIZE) / (monthHeight + INSERT_HEIGHT_SIZE);
                _Dimensions.Height = Math.Max(value, 1);
            }
            if (updateCols) {
                Int32 value = (newDimensionLength - EXTRA_PADDING) / result.Width;
                _Dimensions.Width = Math.Max(value, 1);
            }
            // Months sit INSERT_WIDTH_SIZE apart, so one gap fewer than the number of columns is
            // added.
            result.Width = (result.Width + INSERT_WIDTH_SIZE) * _Dimensions.Width - INSERT_WIDTH_SIZE;
            result.Height = (monthHeight + INSERT_HEIGHT_SIZE) * _Dimensions.Height - INSERT_HEIGHT_SIZE + todayHeight;
            // The grid is never narrower than the today line's maximum width.
            result.Width = Math.Max(result.Width, MaxTodayWidth);
            result.Width += EXTRA_PADDING;
            result.Height += EXTRA_PADDING;
            return result;
        }

        /// <summary>
        /// Snaps a requested height to whole rows and updates the stored row count as a side
        /// effect.
        /// </summary>
        private Int32 GetPreferredHeight(Int32 height) {
            return GetMinReqRect(height, true, false).Height;
        }

        /// <summary>
        /// Snaps a requested width to whole columns and updates the stored column count as a side
        /// effect.
        /// </summary>
        private Int32 GetPreferredWidth(Int32 width) {
            return GetMinReqRect(width, false, true).Width;
        }

        /// <summary>
        /// Clamps the notified selection into Range. Example: a range ending on day 10 and a
        /// selection of day 8..12 becomes day 8..10 and is written back to the control. DateChanged
        /// is raised whether or not clamping changed anything.
        /// </summary>
        private void HandleSelChange(ref NMSELCHANGE selChange) {
            DateRange dateRange = Range;
            DateTime dateTime = (DateTime)selChange.stSelStart;
            DateTime dateTime2 = (DateTime)selChange.stSelEnd;
            SelectionRange selectionRange = new SelectionRange(Max(Min(dateTime, dateRange.End), dateRange.Start), Max(Min(dateTime2, dateRange.End), dateRange.Start));
            if (selectionRange.Start != dateTime || selectionRange.End != dateTime2) {
                Win32.MonthCal_SetSelRange(Handle, selectionRange.Start, selectionRange.End);
            }
            OnSelectionRangeChanged(selectionRange);
        }

        public MCHT HitTest(Int32 x, Int32 y) {
            return HitTest(new Point(x, y));
        }

        public MCHT HitTest(Point point) {
            return Win32.MonthCal_HitTest(Handle, point);
        }

        /// <summary>
        /// Treats PageUp, PageDown (Keys.Next), End and Home as input keys, unless Alt is held.
        /// </summary>
        protected Boolean IsInputKey(Keys keyData) {
            Boolean result = false;
            if ((keyData & Keys.Alt) != Keys.Alt) {
                switch (keyData & Keys.KeyCode) {
                    case Keys.PageUp:
                    case Keys.Next:
                    case Keys.End:
                    case Keys.Home:
                        result = true;
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the given bit is clear, for styles that hide a feature when set.
        /// </summary>
        private Boolean IsNoStyleSet(MCS noStyle) {
            MCS style = (MCS)Win32.GetWindowStyle(Handle);
            return (style & noStyle) == 0;
        }

        /// <summary>
        /// Every bit in style must be set for true.
        /// </summary>
        private Boolean IsStyleSet(MCS style) {
            MCS ms = (MCS)Win32.GetWindowStyle(Handle);
            return (ms & style) == style;
        }

        private void McnSelChange(ref Message m) {
            NMSELCHANGE selChange = ((NMSELCHANGE)m.GetLParam(typeof(NMSELCHANGE)));
            HandleSelChange(ref selChange);
        }

        /// <summary>
        /// The DateSelected arguments use the dates from the notification as sent, read before
        /// HandleSelChange clamps them.
        /// </summary>
        private void McnSelect(ref Message m) {
            NMSELCHANGE selChange = ((NMSELCHANGE)m.GetLParam(typeof(NMSELCHANGE)));
            HandleSelChange(ref selChange);
            OnDateSelected(new DateRangeEventArgs((DateTime)selChange.stSelStart, (DateTime)selChange.stSelEnd));
        }

        /// <summary>
        /// Raises OnViewChanged only when the new view differs from the one stored.
        /// </summary>
        private void McnViewChange(ref Message m) {
            NMVIEWCHANGE viewChange = ((NMVIEWCHANGE)m.GetLParam(typeof(NMVIEWCHANGE)));
            if (_CurrentView != viewChange.dwNewView) {
                _CurrentView = viewChange.dwNewView;
                OnViewChanged();
            }
        }

        /// <summary>
        /// Builds the day-state array the control asks for. It frees the old pinned buffer,
        /// computes cDayState month masks starting at the day-state range's first month, and pins
        /// the result. It then writes the buffer's address back into the NMDAYSTATE structure
        /// pointed to by LParam, so the control reads it from there.
        /// </summary>
        private void MncGetDayState(ref Message m) {
            NMDAYSTATE ndss = ((NMDAYSTATE)m.GetLParam(typeof(NMDAYSTATE)));
            if (_DaysToBoldBuffer.IsAllocated) {
                _DaysToBoldBuffer.Free();
            }
            MONTHDAYSTATE[] array = CalculateDateState(ndss.cDayState, GetDisplayRange(false), _BoldedDates, _MonthsOfYear, _DatesToBoldMonthly);
            _DaysToBoldBuffer = GCHandle.Alloc(array, GCHandleType.Pinned);
            ndss.prgDayState = _DaysToBoldBuffer.AddrOfPinnedObject();
            // false tells Marshal.StructureToPtr not to destroy the old contents at the target
            // before copying.
            Marshal.StructureToPtr(ndss, m.LParam, false);
        }

        protected override void OnBackColorChanged() {
            base.OnBackColorChanged();
            // Sends BackColor to the slot at BACK_COLOR_INDEX after the base handling.
            Win32.MonthCal_SetColor(Handle, BACK_COLOR_INDEX, BackColor);
        }

        protected virtual void OnBackgroundImageChanged() {
            BackgroundImageChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnBackgroundImageLayoutChanged() {
            BackgroundImageLayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnDateChanged(DateRangeEventArgs drevent) {
            DateChanged?.Invoke(this, drevent);
        }

        protected virtual void OnDateSelected(DateRangeEventArgs drevent) {
            DateSelected?.Invoke(this, drevent);
        }

        private void OnFirstDayOfWeekChanged() { }

        protected override void OnFontChanged() {
            base.OnFontChanged();
            // The today line height depends on the font, so the size is recomputed.
            UpdateSize();
        }

        protected override void OnForeColorChanged() {
            base.OnForeColorChanged();
            // ForeColor goes to the slot at FORE_COLOR_INDEX.
            Win32.MonthCal_SetColor(Handle, FORE_COLOR_INDEX, ForeColor);
        }

        private void OnMaxSelectionCountChanged() { }

        private void OnRangeChanged(DateRange value) { }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnRightToLeftLayoutChanged(EventArgs e) {
            RightToLeftLayoutChanged?.Invoke(this, e);
        }

        private void OnScrollChangeChange() { }

        /// <summary>
        /// Every selection change reported by this class goes out as DateChanged with the new start
        /// and end.
        /// </summary>
        private void OnSelectionRangeChanged(SelectionRange value) {
            OnDateChanged(new DateRangeEventArgs(value.Start, value.End));
        }

        private void OnViewChanged() { }

        private void RecreateHandle() { }

        /// <summary>
        /// Clears the list and all twelve month masks together.
        /// </summary>
        public void RemoveAllAnnuallyBoldedDates() {
            _AnnuallyBoldedDates.Clear();
            for (Int32 monthOfYear = 0; monthOfYear < MONTHS_IN_YEAR; monthOfYear++) _MonthsOfYear[monthOfYear] = default(MONTHDAYSTATE);
        }

        public void RemoveAllBoldedDates() {
            _BoldedDates.Clear();
        }

        /// <summary>
        /// Clears the list and the shared monthly mask together.
        /// </summary>
        public void RemoveAllMonthlyBoldedDates() {
            _MonthlyBoldedDates.Clear();
            _DatesToBoldMonthly = default(MONTHDAYSTATE);
        }

        /// <summary>
        /// Removes the first entry with the same day and month, then checks the rest for another
        /// match. Example: two entries for the same day in different years: the first is removed,
        /// size drops from 2 to 1, the second is found and the flag stays. With one entry, size
        /// drops to 0, the loop is skipped and the flag is cleared. When no entry matches, the flag
        /// is cleared as well.
        /// </summary>
        public void RemoveAnnuallyBoldedDate(DateTime date) {
            Int32 size = _AnnuallyBoldedDates.Count;
            Int32 indexWithinMonth = 0;
            while (indexWithinMonth < size) {
                if (CompareDayAndMonth(_AnnuallyBoldedDates[indexWithinMonth], date)) {
                    _AnnuallyBoldedDates.RemoveAt(indexWithinMonth);
                    break;
                }
                indexWithinMonth++;
            }
            // The list is one shorter after RemoveAt, so the bound drops by one. Entries before
            // the removal index were already checked and did not match.
            size--;
            for (Int32 i = indexWithinMonth; i < size; i++) {
                if (CompareDayAndMonth(_AnnuallyBoldedDates[i], date)) {
                    return;
                }
            }
            _MonthsOfYear[date.Month - 1][date.Day] = false;
        }

        /// <summary>
        /// Matches on the date part only, removes just the first match, and repaints only when
        /// something was removed.
        /// </summary>
        public void RemoveBoldedDate(DateTime date) {
            Int32 indexMatching = _BoldedDates.Count;
            Int32 index = 0;
            while (index < indexMatching && DateTime.Compare(_BoldedDates[index].Date, date.Date) != 0) {
                index++;
            }
            if (index < indexMatching) {
                _BoldedDates.RemoveAt(index);
                Invalidate();
            }
        }

        /// <summary>
        /// Same removal and recheck as RemoveAnnuallyBoldedDate, but clears the day in the single
        /// monthly mask.
        /// </summary>
        public void RemoveMonthlyBoldedDate(DateTime date) {
            Int32 size = _MonthlyBoldedDates.Count;
            Int32 indexWithinMonth = 0;
            while (indexWithinMonth < size) {
                if (CompareDayAndMonth(_MonthlyBoldedDates[indexWithinMonth], date)) {
                    _MonthlyBoldedDates.RemoveAt(indexWithinMonth);
                    break;
                }
                indexWithinMonth++;
            }
            size--;
            for (Int32 i = indexWithinMonth; i < size; i++) {
                if (CompareDayAndMonth(_MonthlyBoldedDates[i], date)) {
                    return;
                }
            }
            _DatesToBoldMonthly[date.Day] = false;
        }

        /// <summary>
        /// Only a dimension that differs from the current bounds is recomputed. It is first capped
        /// at the system's maximum window tracking size, then snapped to whole months, which also
        /// updates the grid's row or column count.
        /// </summary>
        protected override void SetBoundsCore(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified) {
            Rectangle bounds = Bounds;
            Size maxWindowTrackSize = SystemInformation.MaxWindowTrackSize;
            if (width != bounds.Width) {
                if (width > maxWindowTrackSize.Width) {
                    width = maxWindowTrackSize.Width;
                }
                width = GetPreferredWidth(width);
            }
            if (height != bounds.Height) {
                if (height > maxWindowTrackSize.Height) {
                    height = maxWindowTrackSize.Height;
                }
                height = GetPreferredHeight(height);
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Checks the date against Range, then selects just that day through the SelectionRange
        /// setter.
        /// </summary>
        public void SetDate(DateTime date) {
            DateRange range = Range;
            if (date.Ticks < range.Start.Ticks) {
                throw new ArgumentOutOfRangeException("date");
            }
            if (date.Ticks > range.End.Ticks) {
                throw new ArgumentOutOfRangeException("date");
            }
            SelectionRange = new SelectionRange(date, date);
        }

        /// <summary>
        /// Here value means the feature is shown: true clears the hiding bit and false sets it. The
        /// result is true only when the window style was rewritten.
        /// </summary>
        private Boolean SetNoStyle(MCS noStyle, Boolean value) {
            Boolean result = false;
            MCS style = (MCS)Win32.GetWindowStyle(Handle);
            Boolean shown = (style & noStyle) == 0;
            if (shown != value) {
                if (value) {
                    style &= ~noStyle;
                } else {
                    style |= noStyle;
                }
                Win32.SetWindowStyle(Handle, (WS)style);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// A null bound keeps the current one, and at least one bound must be given. The selection
        /// is clamped into the new range and reported before the range itself is changed. A failed
        /// native call throws InvalidOperationException.
        /// </summary>
        private void SetRange(DateTime? minDate, DateTime? maxDate) {
            if (minDate == null && maxDate == null) {
                throw new ArgumentException("minDate");
            }
            DateRange range = Range;
            DateRange dateRange = new DateRange(minDate ?? range.Start, maxDate ?? range.End);
            SelectionRange selection = SelectionRange;
            // Each end is clamped between the new start and end. Example: range day 5..20 with a
            // selection of day 1..3 becomes day 5..5.
            SelectionRange clampedSelection = new SelectionRange(Max(Min(selection.Start, dateRange.End), dateRange.Start), Max(Min(selection.End, dateRange.End), dateRange.Start));
            if (clampedSelection.Start != selection.Start || clampedSelection.End != selection.End) {
                Win32.MonthCal_SetSelRange(Handle, clampedSelection);
                OnSelectionRangeChanged(clampedSelection);
            }
            if (range.Start != dateRange.Start || range.End != dateRange.End) {
                if (!Win32.MonthCal_SetRange(Handle, Win32.GDTR.GDTR_MIN | Win32.GDTR.GDTR_MAX, dateRange.Start, dateRange.End)) {
                    throw new InvalidOperationException();
                }
                OnRangeChanged(dateRange);
            }
        }

        /// <summary>
        /// The order of the two dates does not matter; the SelectionRange setter collapses a
        /// reversed range to its start and applies the selection limit.
        /// </summary>
        public void SetSelectionRange(DateTime date1, DateTime date2) {
            SelectionRange = new SelectionRange(date1, date2);
        }

        /// <summary>
        /// Sets or clears a normal style bit and returns true only when the window style was
        /// rewritten.
        /// </summary>
        private Boolean SetStyle(MCS style, Boolean value) {
            Boolean result = false;
            MCS windowStyle = (MCS)Win32.GetWindowStyle(Handle);
            Boolean isSet = (windowStyle & style) == style;
            if (isSet != value) {
                if (value) {
                    windowStyle |= style;
                } else {
                    windowStyle &= ~style;
                }
                Win32.SetWindowStyle(Handle, (WS)windowStyle);
                result = true;
            }
            return result;
        }

        public void UpdateBoldedDates() {
            RecreateHandle();
        }

        /// <summary>
        /// Resizes to the current grid without changing the row or column count.
        /// </summary>
        private void UpdateSize() {
            Size = GetMinReqRect(0, false, false);
        }

        /// <summary>
        /// With an explicit today date, that date is sent as a SYSTEMTIME; otherwise the overload
        /// without a date is called.
        /// </summary>
        private void UpdateTodayDate() {
            if (TodayDateSet) {
                SYSTEMTIME curDate = DateTimeToSysTime(_TodayDate);
                Win32.MonthCal_SetToday(Handle, ref curDate);
            } else {
                Win32.MonthCal_SetToday(Handle);
            }
        }

        /// <summary>
        /// Handles only notifications whose window handle matches this control and dispatches them
        /// by code; it returns false for every message.
        /// </summary>
        private Boolean WmReflectCommand(ref Message m) {
            if (m.HWnd == Handle) {
                NMHDR nmhdr = (NMHDR)m.GetLParam(typeof(NMHDR));
                switch (nmhdr.code) {
                    case Win32.MCN_SELECT: McnSelect(ref m); break;
                    case Win32.MCN_SELCHANGE: McnSelChange(ref m); break;
                    case Win32.MCN_GETDAYSTATE: MncGetDayState(ref m); break;
                    case Win32.MCN_VIEWCHANGE: McnViewChange(ref m); break;
                }
            }
            return false;
        }

        /// <summary>
        /// Frees the pinned day-state buffer on both paths; the background image is disposed only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            if (disposing) {
                if (BackgroundImage != null) BackgroundImage.Dispose();
            }
            if (_DaysToBoldBuffer.IsAllocated) {
                _DaysToBoldBuffer.Free();
            }
        }

        /// <summary>
        /// Months are numbered as year * 12 + month, so a month's index in the result is its number
        /// minus the first displayed month's. Example: December of year Y is Y*12+12 and January of
        /// Y+1 is Y*12+13, giving index 1. The annual slot for that index is (11 + 1) % 12 = 0,
        /// January's mask. Size must cover every month from the range start to its end.
        /// </summary>
        private static MONTHDAYSTATE[] CalculateDateState(Int32 size, SelectionRange displayRange, IEnumerable<DateTime> boldedDates, MONTHDAYSTATE[] monthsOfYear, MONTHDAYSTATE datesToBoldMonthly) {
            MONTHDAYSTATE[] result = new MONTHDAYSTATE[size];
            Int32 startYearAndMonth = displayRange.Start.Year * MONTHS_IN_YEAR + displayRange.Start.Month;
            Int32 endYearAndMonth = displayRange.End.Year * MONTHS_IN_YEAR + displayRange.End.Month;
            foreach (DateTime boldedDate in boldedDates) {
                Int32 settingYearAndMonth = boldedDate.Year * MONTHS_IN_YEAR + boldedDate.Month;
                // Bolded dates outside the day-state range are skipped.
                if (settingYearAndMonth >= startYearAndMonth && settingYearAndMonth <= endYearAndMonth) {
                    result[settingYearAndMonth - startYearAndMonth][boldedDate.Day] = true;
                }
            }
            Int32 monthOfYear = displayRange.Start.Month - 1;
            for (Int32 monthIndex = 0; monthIndex < size; monthIndex++) {
                // Each displayed month also gets its month-of-year mask and the shared monthly
                // mask OR-ed in.
                result[monthIndex] |= monthsOfYear[(monthOfYear + monthIndex) % MONTHS_IN_YEAR] | datesToBoldMonthly;
            }
            return result;
        }

        /// <summary>
        /// Copies the date and time fields into a SYSTEMTIME, each narrowed to Int16, with
        /// milliseconds set to 0.
        /// </summary>
        internal static SYSTEMTIME DateTimeToSysTime(DateTime time) {
            return new SYSTEMTIME {
                Year = (Int16)time.Year,
                Month = (Int16)time.Month,
                DayOfWeek = (Int16)time.DayOfWeek,
                Day = (Int16)time.Day,
                Hour = (Int16)time.Hour,
                Minute = (Int16)time.Minute,
                Second = (Int16)time.Second,
                Milliseconds = 0
            };
        }
        /// <summary>
        /// Clamps a date to the DateTimePicker maximum; earlier values pass through unchanged.
        /// </summary>
        internal static DateTime EffectiveMaxDate(DateTime maxDate) {
            return maxDate > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : maxDate;
        }
        /// <summary>
        /// Clamps a date to the DateTimePicker minimum; later values pass through unchanged.
        /// </summary>
        internal static DateTime EffectiveMinDate(DateTime minDate) {
            return minDate < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : minDate;
        }
        private static String FormatDate(DateTime value) {
            return value.ToString("d", CultureInfo.CurrentCulture);
        }

        private static DateTime Max(DateTime value1, DateTime value2) {
            return value1 > value2 ? value1 : value2;
        }
        private static DateTime Min(DateTime value1, DateTime value2) {
            return value1 < value2 ? value1 : value2;
        }

        /// <summary>
        /// Sets the dialog code so the dialog manager sends arrow keys to the control instead of
        /// using them for navigation.
        /// </summary>
        private static Boolean WmGetDlgCode(ref Message m) {
            m.Result = (IntPtr)(Win32.DLGC_WANTARROWS);
            return true;
        }

        /// <summary>
        /// Immutable pair of start and end dates used for the allowed range; unlike SelectionRange
        /// it has no setters outside its own code.
        /// </summary>
        private class DateRange
        {
            public DateRange(DateTime start, DateTime end) {
                Start = start;
                End = end;
            }

            public DateTime End { get; private set; }
            public DateTime Start { get; private set; }
        }
    }
}
