/*
 * Extends the user record with officer fields and a child list of ticket books, and each scalar
 * setter reports a change only when the value differs. The constructor creates the ticket-book
 * collection owned by this officer and, when the template flags ask for it, seeds one template
 * book. XML writing and reading follow the field order, with the books written as one nested list
 * and replaced wholesale on read. The citation helpers filter the unlocked books of a ticket type
 * to hand out numbers in book order and to count what remains. They also format the printed
 * number, falling back to the incident number when there is no raw number.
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
using System.Globalization;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// A user who writes tickets: badge, division and certifications, and the ticket books checked out
    /// to them, from which citation numbers are taken.
    /// </summary>
    public class Officer : User, IOfficer
    {
        internal const string OFFICER_ID = "OfficerId";
        private const string BADGE_NUMBER = "BadgeNumber";
        private const string RANK = "Rank";
        private const string IS_CVSA_CERTIFIED = "IsCvsaCertified";
        private const string IS_HAZ_MAT_CERTIFIED = "IsHazMatCertified";
        private const string DIVISION_PARAMETER_ID = "DivisionParameterId";
        /// <summary>
        /// Names only the XML element. TicketBooks is a related list rather than a column, so Where
        /// has no field for it.
        /// </summary>
        private const string TICKET_BOOKS = "TicketBooks";

        private int _OfficerId;
        private string _BadgeNumber;
        private string _Rank;
        /// <summary>
        /// Nullable flags: null means not recorded, and only a setter or an XML element makes them
        /// true or false.
        /// </summary>
        private bool? _IsCvsaCertified;
        private bool? _IsHazMatCertified;
        private int? _DivisionParameterId;

        [PrimaryKeyColumn]
        public int OfficerId
        {
            get { return _OfficerId; }
            set { if (_OfficerId != value) { _OfficerId = value; OnPropertyChanged<Officer>(OFFICER_ID); } }
        }

        [Column]
        public string BadgeNumber
        {
            get { return _BadgeNumber; }
            set { if (_BadgeNumber != value) { _BadgeNumber = value; OnPropertyChanged<Officer>(BADGE_NUMBER); } }
        }

        [Column]
        public string Rank
        {
            get { return _Rank; }
            set { if (_Rank != value) { _Rank = value; OnPropertyChanged<Officer>(RANK); } }
        }

        [Column]
        public bool? IsCvsaCertified
        {
            get { return _IsCvsaCertified; }
            set { if (_IsCvsaCertified != value) { _IsCvsaCertified = value; OnPropertyChanged<Officer>(IS_CVSA_CERTIFIED); } }
        }

        [Column]
        public bool? IsHazMatCertified
        {
            get { return _IsHazMatCertified; }
            set { if (_IsHazMatCertified != value) { _IsHazMatCertified = value; OnPropertyChanged<Officer>(IS_HAZ_MAT_CERTIFIED); } }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = "DivisionParameterId", ObjectName = "Division")]
        public int? DivisionParameterId
        {
            get { return _DivisionParameterId; }
            set { if (_DivisionParameterId != value) { _DivisionParameterId = value; OnPropertyChanged<Officer>(DIVISION_PARAMETER_ID); } }
        }

        /// <summary>
        /// Declares the one-to-many link in which each TicketBook carries this officer's OfficerId
        /// as its foreign key. The private setter fixes the list object for the officer's lifetime,
        /// so callers change only its contents.
        /// </summary>
        [RelatedColumn(PrimaryKeyDeclaringType = typeof(Officer), PrimaryKeyName = OFFICER_ID, ForeignKeyDeclaringType = typeof(TicketBook), ForeignKeyName = OFFICER_ID, RelatedColumnType = RelatedColumnType.OneToMany)]
        public IList<TicketBook> TicketBooks { get; private set; }

        public Officer()
            : this(TemplateParts.None)
        {
        }

        public Officer(TemplateParts templateParts)
            : base(templateParts)
        {
            // The collection must exist before the template check adds to it. Passing this makes
            // the officer the owner of each book added.
            TicketBooks = new ChildCollection<IOfficer, TicketBook>(this);
            // True only when every bit of OfficerTicketBooks is set. The same flags are handed to
            // the new book so it can build its own template parts.
            if ((templateParts & TemplateParts.OfficerTicketBooks) == TemplateParts.OfficerTicketBooks)
                TicketBooks.Add(new TicketBook(templateParts));
        }

        protected override object PKeyValue
        {
            // 0 marks a row not saved yet and is reported as no key.
            get { return _OfficerId == 0 ? null : (object)_OfficerId; }
            // Null becomes 0. Any value other than null or a boxed int fails the unboxing cast.
            set { OfficerId = (int?)value ?? 0; }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(OFFICER_ID, _OfficerId);
            writer.AddItem(BADGE_NUMBER, _BadgeNumber);
            writer.AddItem(RANK, _Rank);
            writer.AddItem(IS_CVSA_CERTIFIED, _IsCvsaCertified);
            writer.AddItem(IS_HAZ_MAT_CERTIFIED, _IsHazMatCertified);
            writer.AddItem(DIVISION_PARAMETER_ID, _DivisionParameterId);
            // Writes the books as one nested element holding the full XML of each book.
            writer.AddItem(TICKET_BOOKS, TicketBooks);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case OFFICER_ID:
                    _OfficerId = reader.ReadElementContentAsInt();
                    break;
                case BADGE_NUMBER:
                    _BadgeNumber = reader.ReadElementContentAsString();
                    break;
                case RANK:
                    _Rank = reader.ReadElementContentAsString();
                    break;
                case IS_CVSA_CERTIFIED:
                    // A present element always yields true or false; a missing one leaves the
                    // field null on a new object.
                    _IsCvsaCertified = reader.ReadElementContentAsBoolean();
                    break;
                case IS_HAZ_MAT_CERTIFIED:
                    _IsHazMatCertified = reader.ReadElementContentAsBoolean();
                    break;
                case DIVISION_PARAMETER_ID:
                    _DivisionParameterId = reader.ReadElementContentAsInt();
                    break;
                case TICKET_BOOKS:
                    // Clearing first makes the read replace the current books instead of
                    // appending, so a template book added by the constructor does not survive a
                    // load.
                    TicketBooks.Clear();
                    TicketBooks.AddRange(reader.ReadElementContentAsEnumerable<TicketBook>());
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(OFFICER_ID, _OfficerId);
            writer.AddItem(BADGE_NUMBER, _BadgeNumber);
            writer.AddItem(RANK, _Rank);
            writer.AddItem(IS_CVSA_CERTIFIED, _IsCvsaCertified);
            writer.AddItem(IS_HAZ_MAT_CERTIFIED, _IsHazMatCertified);
            writer.AddItem(DIVISION_PARAMETER_ID, _DivisionParameterId);
            // The print form uses AddPrintItem, so the books contribute their print XML rather
            // than their full XML.
            writer.AddPrintItem(TICKET_BOOKS, TicketBooks);
            base.WritePrintXml(writer);
        }

        public static Officer GetTemplate()
        {
            return new Officer(TemplateParts.None);
        }

        public static Officer GetTemplate(TemplateParts templateParts)
        {
            return new Officer(templateParts);
        }

        [ParameterCategory("Divisions")]
        public IParameter Division
        {
            // A null id returns null without a lookup; otherwise the cache resolves the division
            // on every read.
            get { return _DivisionParameterId.HasValue ? ParameterCache.Default.Lookup(_DivisionParameterId.Value) : null; }
            set { DivisionParameterId = value == null ? (int?)null : value.ParameterId; }
        }

        /// <summary>
        /// The badge number's digits as a number, so badges sort 9 before 10; 0 when it has none.
        /// </summary>
        public int SortableBadgeNumber
        {
            get
            {
                int result;
                // Keeps only digit characters. "B-0123" becomes "0123" and parses to 123, while a
                // badge with no digits leaves an empty string.
                var digits = new string((_BadgeNumber ?? string.Empty).Where(char.IsDigit).ToArray());
                // NumberStyles.None accepts only plain digits. An empty string, or digits beyond
                // int's range such as twelve nines, fails the parse and yields 0.
                return int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        /// <summary>
        /// Whether a ticket takes a number from the books: a warning is not a citation and does
        /// not.
        /// </summary>
        public static bool TicketGetsCitationNumber(bool? isWarning)
        {
            // A null flag counts as not a warning, so a ticket of unknown kind still takes a
            // number.
            return !isWarning.GetValueOrDefault();
        }

        /// <summary>
        /// Whether the officer may check out ticket books for this device (configuration).
        /// </summary>
        public static bool CanManuallyCheckoutFromDevice
        {
            // Read from the current configuration on every access rather than kept on the officer.
            get { return Vellalor.digiTICKET.Configuration.Configuration.Current.ClientShared.TicketBooks.CanOfficerCheckoutTicketBooks; }
        }

        public static OfficerCache OfficerCache
        {
            // The namespace qualifier is needed because inside this class the bare name
            // OfficerCache means this property.
            get { return DataFramework.OfficerCache.Default; }
        }

        /// <summary>
        /// The number for the ticketIndex-th new ticket of the type: the numbers left in the
        /// officer's unlocked books of that type, in book order. Null when the books run out.
        /// </summary>
        public int? GetRawCitationNumber(int ticketIndex, bool isWarning, IParameter ticketType)
        {
            // Warnings return here before any book is read.
            if (!TicketGetsCitationNumber(isWarning)) return null;
            // A null ticket type matches every unlocked book. Numbers are flattened in list order
            // of the books and then of each book's numbers, and the query runs only when
            // enumerated below.
            var numbers = TicketBooks
                .Where(x => !x.IsLocked && (ticketType == null || x.TicketTypeParameterId == ticketType.ParameterId))
                .SelectMany(x => x.TicketNumbersCollection.Items);
            int? result = null;
            // Skip then Take(1) picks the number at position ticketIndex. With books holding 100,
            // 101 and 200, 201, 202, index 3 gives 201 and index 5 gives null; a negative index
            // skips nothing and gives 100.
            foreach (var number in numbers.Skip(ticketIndex).Take(1))
                result = number;
            return result;
        }

        public int GetRemainingTicketCount(IParameter ticketType)
        {
            // Uses the same book filter as GetRawCitationNumber but sums each book's own remaining
            // count. With no matching books the sum is 0.
            return TicketBooks
                .Where(x => !x.IsLocked && (ticketType == null || x.TicketTypeParameterId == ticketType.ParameterId))
                .Sum(x => x.TicketNumbersRemaining);
        }

        /// <summary>
        /// The citation number as printed: the raw number, or without one the incident number
        /// and the ticket's place on it (e.g. "2024-0001-2").
        /// </summary>
        public string GetFormattedCitationNumber(IDevice device, int? rawCitationNumber, bool isWarning, string incidentNumber, int ticketIndex, ICourt court)
        {
            // Invariant culture fixes the text whatever the device culture is. Without a raw
            // number, incident "A17" with ticketIndex 0 gives "A17-1", because the index is shown
            // one-based; a null incident number gives "-1".
            return rawCitationNumber.HasValue
                ? rawCitationNumber.Value.ToString(CultureInfo.InvariantCulture)
                : string.Format(CultureInfo.InvariantCulture, "{0}-{1}", incidentNumber, ticketIndex + 1);
        }

        public string GetFormattedCitationNumber(int? rawCitationNumber, string incidentNumber, int ticketIndex, ICourt court)
        {
            // Delegates with no device and isWarning false.
            return GetFormattedCitationNumber(null, rawCitationNumber, false, incidentNumber, ticketIndex, court);
        }

        /// <summary>
        /// The new modifier hides any Where inherited from User, so Officer.Where lists the officer
        /// columns.
        /// </summary>
        public new class Where
        {
            public static Field OfficerId { get { return Table<Officer>.Field(OFFICER_ID); } }
            public static Field BadgeNumber { get { return Table<Officer>.Field(BADGE_NUMBER); } }
            public static Field Rank { get { return Table<Officer>.Field(RANK); } }
            public static Field IsCvsaCertified { get { return Table<Officer>.Field(IS_CVSA_CERTIFIED); } }
            public static Field IsHazMatCertified { get { return Table<Officer>.Field(IS_HAZ_MAT_CERTIFIED); } }
            public static Field DivisionParameterId { get { return Table<Officer>.Field(DIVISION_PARAMETER_ID); } }
        }
    }
}
