/*
 * Defines a persisted court date rule: one row of a court's sitting schedule, made up of dates, a
 * time, recurrence settings and a docket number. Each setter stores a new value only when it
 * differs and then records the change under this type through OnPropertyChanged<CourtDateRule>,
 * which feeds the base class change tracking. WriteXml and SetValueFromXml use the same name
 * constants as element names to round-trip the columns, and hand anything else to
 * DataFrameworkObject. Court is looked up in the shared CourtCache from CourtId. The nested Where
 * class turns the same names into query fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// When a court sits: once, or recurring daily, weekly or monthly between a start and an end date,
    /// at a time of day; docket 0 marks a day it does not sit.
    /// </summary>
    public class CourtDateRule : DataFrameworkObject, ICourtDateRule
    {
        /// <summary>
        /// Each constant is used as the change-tracking property name, the XML element name and the
        /// Where field name, so renaming one changes all three at once.
        /// </summary>
        internal const string COURT_DATE_RULE_ID = "CourtDateRuleId";
        private const string COURT_ID = "CourtId";
        private const string START_DATE = "StartDate";
        private const string END_DATE = "EndDate";
        private const string TIME = "Time";
        private const string RECURRENCE = "Recurrence";
        private const string PATTERN = "Pattern";
        private const string DAY = "Day";
        private const string WEEK = "Week";
        private const string MONTH = "Month";
        private const string DAYS_OF_WEEK = "DaysOfWeek";
        private const string WEEK_OF_MONTH = "WeekOfMonth";
        private const string DOCKET = "Docket";
        private const string IS5_DAY_WEEK = "Is5DayWeek";

        /// <summary>
        /// SetValueFromXml assigns these fields directly rather than through the setters, so
        /// reading XML records no change and raises no PropertyChanged.
        /// </summary>
        private int _CourtDateRuleId;
        private int _CourtId;
        private DateTime? _StartDate;
        private DateTime? _EndDate;
        private DateTime? _Time;
        private Recurrence? _Recurrence;
        private int? _Pattern;
        private int? _Day;
        private int? _Week;
        private int? _Month;
        private DaysOfWeek? _DaysOfWeek;
        private WeekOfMonth? _WeekOfMonth;
        private int? _Docket;
        private bool _Is5DayWeek;

        [PrimaryKeyColumn]
        public int CourtDateRuleId
        {
            get { return _CourtDateRuleId; }
            // The inequality check means that assigning the current value again leaves IsChanged
            // untouched and raises no event.
            set { if (_CourtDateRuleId != value) { _CourtDateRuleId = value; OnPropertyChanged<CourtDateRule>(COURT_DATE_RULE_ID); } }
        }

        /// <summary>
        /// CourtId is set through IChildOf&lt;ICourt&gt;.SetParent when a court adopts this rule,
        /// and the Court property resolves it through the cache.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Court), PrimaryKeyName = "CourtId", ForeignKeyName = "CourtId", ObjectName = "Court", IsCircularReference = true)]
        public int CourtId
        {
            get { return _CourtId; }
            set { if (_CourtId != value) { _CourtId = value; OnPropertyChanged<CourtDateRule>(COURT_ID); } }
        }

        [Column]
        public DateTime? StartDate
        {
            get { return _StartDate; }
            // With lifted nullable comparison, null compared with null counts as equal, so
            // clearing an already empty date records nothing.
            set { if (_StartDate != value) { _StartDate = value; OnPropertyChanged<CourtDateRule>(START_DATE); } }
        }

        [Column]
        public DateTime? EndDate
        {
            get { return _EndDate; }
            set { if (_EndDate != value) { _EndDate = value; OnPropertyChanged<CourtDateRule>(END_DATE); } }
        }

        [Column]
        public DateTime? Time
        {
            get { return _Time; }
            set { if (_Time != value) { _Time = value; OnPropertyChanged<CourtDateRule>(TIME); } }
        }

        [Column]
        public Recurrence? Recurrence
        {
            get { return _Recurrence; }
            // A null Recurrence is read by IsRecurring as the enum's default value before it is
            // compared with None.
            set { if (_Recurrence != value) { _Recurrence = value; OnPropertyChanged<CourtDateRule>(RECURRENCE); } }
        }

        [Column]
        public int? Pattern
        {
            get { return _Pattern; }
            set { if (_Pattern != value) { _Pattern = value; OnPropertyChanged<CourtDateRule>(PATTERN); } }
        }

        [Column]
        public int? Day
        {
            get { return _Day; }
            set { if (_Day != value) { _Day = value; OnPropertyChanged<CourtDateRule>(DAY); } }
        }

        [Column]
        public int? Week
        {
            get { return _Week; }
            set { if (_Week != value) { _Week = value; OnPropertyChanged<CourtDateRule>(WEEK); } }
        }

        [Column]
        public int? Month
        {
            get { return _Month; }
            set { if (_Month != value) { _Month = value; OnPropertyChanged<CourtDateRule>(MONTH); } }
        }

        [Column]
        public DaysOfWeek? DaysOfWeek
        {
            get { return _DaysOfWeek; }
            set { if (_DaysOfWeek != value) { _DaysOfWeek = value; OnPropertyChanged<CourtDateRule>(DAYS_OF_WEEK); } }
        }

        [Column]
        public WeekOfMonth? WeekOfMonth
        {
            get { return _WeekOfMonth; }
            set { if (_WeekOfMonth != value) { _WeekOfMonth = value; OnPropertyChanged<CourtDateRule>(WEEK_OF_MONTH); } }
        }

        [Column]
        public int? Docket
        {
            get { return _Docket; }
            // Docket 0 marks the rule as a non-working day (see IsNonWorkingDayRule), while a null
            // docket does not.
            set { if (_Docket != value) { _Docket = value; OnPropertyChanged<CourtDateRule>(DOCKET); } }
        }

        [Column]
        public bool Is5DayWeek
        {
            get { return _Is5DayWeek; }
            set { if (_Is5DayWeek != value) { _Is5DayWeek = value; OnPropertyChanged<CourtDateRule>(IS5_DAY_WEEK); } }
        }

        /// <summary>
        /// Delegates to the TemplateParts overload with no parts, the same form that GetTemplate()
        /// builds.
        /// </summary>
        public CourtDateRule()
            : this(TemplateParts.None)
        {
        }

        public CourtDateRule(TemplateParts templateParts)
        {
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _CourtDateRuleId == 0 ? null : (object)_CourtDateRuleId; }
            // Unboxing to int? accepts only a boxed int or null, and null becomes 0, which makes
            // PKeyValue report the row as unsaved again.
            set { CourtDateRuleId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // The rule's own columns are written first; nullable values are passed through still
            // nullable to AddItem.
            writer.AddItem(COURT_DATE_RULE_ID, _CourtDateRuleId);
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddItem(START_DATE, _StartDate);
            writer.AddItem(END_DATE, _EndDate);
            writer.AddItem(TIME, _Time);
            writer.AddItem(RECURRENCE, _Recurrence);
            writer.AddItem(PATTERN, _Pattern);
            writer.AddItem(DAY, _Day);
            writer.AddItem(WEEK, _Week);
            writer.AddItem(MONTH, _Month);
            writer.AddItem(DAYS_OF_WEEK, _DaysOfWeek);
            writer.AddItem(WEEK_OF_MONTH, _WeekOfMonth);
            writer.AddItem(DOCKET, _Docket);
            writer.AddItem(IS5_DAY_WEEK, _Is5DayWeek);
            // Called last so that the base appends ModifiedBy, ModifiedDate (only when set),
            // Active, any SelectFilter and the special XML after the rule's columns.
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Dispatches on the element name; any name not listed goes to the base, which reads
            // the audit columns and the select filter and otherwise skips the element.
            switch (reader.Name)
            {
                case COURT_DATE_RULE_ID:
                    // Assigned directly to the field, so a freshly read object starts with no
                    // recorded changes.
                    _CourtDateRuleId = reader.ReadElementContentAsInt();
                    break;
                case COURT_ID:
                    _CourtId = reader.ReadElementContentAsInt();
                    break;
                case START_DATE:
                    _StartDate = reader.ReadElementContentAsDateTime();
                    break;
                case END_DATE:
                    _EndDate = reader.ReadElementContentAsDateTime();
                    break;
                case TIME:
                    _Time = reader.ReadElementContentAsDateTime();
                    break;
                case RECURRENCE:
                    _Recurrence = reader.ReadElementContentAsEnum<Recurrence>();
                    break;
                case PATTERN:
                    _Pattern = reader.ReadElementContentAsInt();
                    break;
                case DAY:
                    _Day = reader.ReadElementContentAsInt();
                    break;
                case WEEK:
                    _Week = reader.ReadElementContentAsInt();
                    break;
                case MONTH:
                    _Month = reader.ReadElementContentAsInt();
                    break;
                case DAYS_OF_WEEK:
                    _DaysOfWeek = reader.ReadElementContentAsEnum<DaysOfWeek>();
                    break;
                case WEEK_OF_MONTH:
                    _WeekOfMonth = reader.ReadElementContentAsEnum<WeekOfMonth>();
                    break;
                case DOCKET:
                    _Docket = reader.ReadElementContentAsInt();
                    break;
                case IS5_DAY_WEEK:
                    _Is5DayWeek = reader.ReadElementContentAsBoolean();
                    break;
                default:
                    // The base handles ModifiedBy, ModifiedDate, Active and SelectFilter, and
                    // passes any other element to SetSpecialValueFromXml.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the same columns as WriteXml, but the base print version adds only the audit
        /// columns, with no select filter and no special XML.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(COURT_DATE_RULE_ID, _CourtDateRuleId);
            writer.AddItem(COURT_ID, _CourtId);
            writer.AddItem(START_DATE, _StartDate);
            writer.AddItem(END_DATE, _EndDate);
            writer.AddItem(TIME, _Time);
            writer.AddItem(RECURRENCE, _Recurrence);
            writer.AddItem(PATTERN, _Pattern);
            writer.AddItem(DAY, _Day);
            writer.AddItem(WEEK, _Week);
            writer.AddItem(MONTH, _Month);
            writer.AddItem(DAYS_OF_WEEK, _DaysOfWeek);
            writer.AddItem(WEEK_OF_MONTH, _WeekOfMonth);
            writer.AddItem(DOCKET, _Docket);
            writer.AddItem(IS5_DAY_WEEK, _Is5DayWeek);
            base.WritePrintXml(writer);
        }

        public static CourtDateRule GetTemplate()
        {
            // Builds a bare instance, typically used as a select template whose properties and
            // SelectFilter limit the rows loaded.
            return new CourtDateRule(TemplateParts.None);
        }

        public static CourtDateRule GetTemplate(TemplateParts templateParts)
        {
            return new CourtDateRule(templateParts);
        }

        public ICourt Court
        {
            // Nothing is stored here: each read looks up CourtCache.Default by _CourtId, and that
            // cache's load template asks for courts with Active set to true.
            get { return CourtCache.Default.Lookup(_CourtId); }
        }

        public bool IsNonWorkingDayRule
        {
            // Lifted equality: Docket 0 gives true, while Docket 3 or null gives false.
            // CourtExtends uses this flag to split rules into working rules and the days they
            // remove.
            get { return _Docket == 0; }
        }

        public bool IsRecurring
        {
            // GetValueOrDefault turns a null Recurrence into the enum's default value before the
            // comparison with None.
            get { return _Recurrence.GetValueOrDefault() != DataFramework.Recurrence.None; }
        }

        public TimeSpan TimeOfDay
        {
            // Only the time-of-day part of _Time is used and its date is ignored, so a stored
            // 09:30 on any date gives 09:30, and a missing Time gives midnight.
            get { return _Time.HasValue ? _Time.Value.TimeOfDay : TimeSpan.Zero; }
        }

        void IChildOf<ICourt>.SetParent(ICourt parent)
        {
            // A null parent is ignored and CourtId is left unchanged; otherwise the change goes
            // through the setter and is tracked.
            if (parent != null) CourtId = parent.CourtId;
        }

        public bool Equals(ICourtDateRule other)
        {
            // Equality compares keys only, so two unsaved rules, both with id 0, count as equal.
            return other != null && other.CourtDateRuleId == _CourtDateRuleId;
        }

        public class Where
        {
            /// <summary>
            /// Each field is built from the same name constant as the property, so a filter such as
            /// Where.CourtId names the column the setter tracks.
            /// </summary>
            public static Field CourtDateRuleId { get { return Table<CourtDateRule>.Field(COURT_DATE_RULE_ID); } }
            public static Field CourtId { get { return Table<CourtDateRule>.Field(COURT_ID); } }
            public static Field StartDate { get { return Table<CourtDateRule>.Field(START_DATE); } }
            public static Field EndDate { get { return Table<CourtDateRule>.Field(END_DATE); } }
            public static Field Time { get { return Table<CourtDateRule>.Field(TIME); } }
            public static Field Recurrence { get { return Table<CourtDateRule>.Field(RECURRENCE); } }
            public static Field Pattern { get { return Table<CourtDateRule>.Field(PATTERN); } }
            public static Field Day { get { return Table<CourtDateRule>.Field(DAY); } }
            public static Field Week { get { return Table<CourtDateRule>.Field(WEEK); } }
            public static Field Month { get { return Table<CourtDateRule>.Field(MONTH); } }
            public static Field DaysOfWeek { get { return Table<CourtDateRule>.Field(DAYS_OF_WEEK); } }
            public static Field WeekOfMonth { get { return Table<CourtDateRule>.Field(WEEK_OF_MONTH); } }
            public static Field Docket { get { return Table<CourtDateRule>.Field(DOCKET); } }
            public static Field Is5DayWeek { get { return Table<CourtDateRule>.Field(IS5_DAY_WEEK); } }
            /// <summary>
            /// These three audit columns belong to DataFrameworkObject, so their names are written
            /// as literals that match its private constants.
            /// </summary>
            public static Field ModifiedBy { get { return Table<CourtDateRule>.Field("ModifiedBy"); } }
            public static Field ModifiedDate { get { return Table<CourtDateRule>.Field("ModifiedDate"); } }
            public static Field Active { get { return Table<CourtDateRule>.Field("Active"); } }
        }
    }
}
