/*
 * Represents a ticket book row: it belongs to an officer, has a ticket type parameter, may be
 * assigned to a device, and holds a text list of ticket numbers and a status bitmask. Column
 * properties raise change notifications, and the foreign-key setters also notify the matching
 * object property, which is resolved through a cache rather than stored. The XML overrides move
 * raw field values in and out without notifications. The ticket number text and a lazily built
 * RangeCollection are kept in step in both directions through change handlers, and a cached
 * remaining count is cleared whenever either side changes.
 */
using System;
using System.Xml;
using System.Linq;
using System.Xml.XPath;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class TicketBook : DataFrameworkObject, IChildOf<IOfficer>
    {
        #region Data Columns
        #region Constants
        /// <summary>
        /// Each constant is used as the property-change name, the XML element name and the column
        /// name passed to Table&lt;TicketBook&gt; in the Where class, so renaming one changes all
        /// three.
        /// </summary>
        internal const String TICKET_BOOK_ID = "TicketBookId";
        private const String TICKET_TYPE_PARAMETER_ID = "TicketTypeParameterId";
        private const String TICKET_TYPE = "TicketType";
        private const String OFFICER_ID = "OfficerId";
        private const String OFFICER = "Officer";
        private const String DEVICE_ID = "DeviceId";
        private const String DEVICE = "Device";
        private const String TICKET_NUMBERS = "TicketNumbers";
        private const String STATUS_BITMASK = "StatusBitmask";
        #endregion Constants

        #region Fields
        private Int32      _TicketBookId;
        private Int32      _TicketTypeParameterId;
        private Int32      _OfficerId;
        private Int32?     _DeviceId;
        private String     _TicketNumbers;
        private StatusBitmaskFlags? _StatusBitmask;
        #endregion Fields

        #region Properties
        [PrimaryKeyColumn]
        public Int32 TicketBookId
        {
            get
            {
                return _TicketBookId;
            }
            set
            {
                if (_TicketBookId != value)
                {
                    _TicketBookId = value;
                    // Only the getter that holds the book's primary key; PKeyValue maps its zero
                    // value to null.
                    OnPropertyChanged<TicketBook>(TICKET_BOOK_ID);
                }
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Parameter), PrimaryKeyName = "ParameterId", ForeignKeyName = TICKET_TYPE_PARAMETER_ID, ObjectName = TICKET_TYPE)]
        public Int32 TicketTypeParameterId
        {
            get
            {
                return _TicketTypeParameterId;
            }
            set
            {
                if (_TicketTypeParameterId != value)
                {
                    _TicketTypeParameterId = value;
                    OnPropertyChanged<TicketBook>(TICKET_TYPE_PARAMETER_ID);
                    // The TicketType object is derived from this id, so binders watching it are
                    // told it changed as well.
                    OnPropertyChanged<TicketBook>(TICKET_TYPE);
                }
            }
        }

        [ParameterCategory("TicketTypes")]
        public IParameter TicketType
        {
            get
            {
                // Not stored on the object: every read looks the parameter up again in the shared
                // cache by the current id.
                return ParameterCache.Default.Lookup(_TicketTypeParameterId);
            }
            set
            {
                // A ticket type is required, so it can be replaced but never cleared.
                if (value == null)
                    throw new ArgumentNullException("value");

                // Routed through the id setter so the change check and both notifications happen
                // in one place.
                TicketTypeParameterId = value.ParameterId;
            }
        }

        /// <summary>
        /// The identifier for the <see cref="Officer"/> the <see cref="TicketBook"/> 
        /// belongs to.
        /// </summary>
        [ForeignKeyColumn(PrimaryKeyDeclaringType    = typeof(Officer), 
                          PrimaryKeyName             = "OfficerId", 
                          ForeignKeyName             = OFFICER_ID, 
                          ObjectName                 = OFFICER, 
                          IsCircularReference        = true)]
        public Int32 OfficerId
        {
            get
            {
                return _OfficerId;
            }
            set
            {
                if (_OfficerId != value)
                {
                    _OfficerId = value;
                    OnPropertyChanged<TicketBook>(OFFICER_ID);
                    OnPropertyChanged<TicketBook>(OFFICER);
                }
            }
        }

        /// <summary>
        /// The <see cref="Officer"/> the <see cref="TicketBook"/> belongs to.
        /// </summary>
        public IOfficer Officer
        {
            get
            {
                return OfficerCache.Default.Lookup(_OfficerId);
            }
            set
            {
                // The officer link is mandatory; SetParent also goes through this setter, so a
                // null parent throws as well.
                if (value == null)
                    throw new ArgumentNullException("value");

                OfficerId = value.OfficerId;
            }
        }

        [ForeignKeyColumn(PrimaryKeyDeclaringType = typeof(Device), 
                          PrimaryKeyName          = "DeviceId", 
                          ForeignKeyName          = DEVICE_ID, 
                          ObjectName              = DEVICE)]
        public Int32? DeviceId
        {
            get
            {
                return _DeviceId;
            }
            set
            {
                if (_DeviceId != value)
                {
                    _DeviceId = value;
                    OnPropertyChanged<TicketBook>(DEVICE_ID);
                    OnPropertyChanged<TicketBook>(DEVICE);
                }
            }
        }

        public IDevice Device
        {
            get
            {
                // A null DeviceId skips the cache lookup and yields no device.
                return _DeviceId != null ? DeviceCache.Default.Lookup(_DeviceId.Value) : null;
            }
            set
            {
                // Unlike Officer and TicketType, a null device is accepted and clears the
                // assignment.
                DeviceId = value != null ? value.DeviceId : (Int32?) null;
            }
        }

        [Column]
        public String TicketNumbers
        {
            get
            {
                return _TicketNumbers;
            }
            set
            {
                // Assigning new text here triggers OnPropertyChanged, which rebuilds
                // TicketNumbersCollection once it has been created.
                if (_TicketNumbers != value)
                {
                    _TicketNumbers = value;
                    OnPropertyChanged<TicketBook>(TICKET_NUMBERS);
                }
            }
        }

        [Column]
        public StatusBitmaskFlags? StatusBitmask
        {
            get
            {
                return _StatusBitmask;
            }
            set
            {
                if (_StatusBitmask != value)
                {
                    _StatusBitmask = value;
                    OnPropertyChanged<TicketBook>(STATUS_BITMASK);
                }
            }
        }
        #endregion Properties
        #endregion Data Columns

        #region Constructor(s)
        public TicketBook() : this(TemplateParts.None) { }

        public TicketBook(TemplateParts templateParts)
        {

        }
        #endregion Constructor(s)

        #region Object Logic
        protected override Object PKeyValue
        {
            get
            {
                // An id of 0 is treated as "not yet saved", so the framework sees no key until a
                // real id is assigned.
                return _TicketBookId != 0 ? (Object) _TicketBookId : null;
            }
            set
            {
                // A null key becomes 0; a non-null key must be a boxed Int32 or the cast throws.
                TicketBookId = (Int32?) value ?? 0;
            }
        }

        /// <summary>
        /// Writes raw fields, including the ids, so the output can be read back by SetValueFromXml;
        /// base fields follow after these.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(TICKET_BOOK_ID, _TicketBookId);
            writer.AddItem(TICKET_TYPE_PARAMETER_ID, _TicketTypeParameterId);
            writer.AddItem(OFFICER_ID, _OfficerId);
            writer.AddItem(DEVICE_ID, _DeviceId);
            writer.AddItem(TICKET_NUMBERS, _TicketNumbers);
            writer.AddItem(STATUS_BITMASK, _StatusBitmask);
            base.WriteXml(writer);
        }

        /// <summary>
        /// Assigns fields directly, so loading raises no PropertyChanged events and, if the
        /// collection already exists, does not rebuild it.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case TICKET_BOOK_ID:
                    _TicketBookId = reader.ReadElementContentAsInt();
                    break;
                case TICKET_TYPE_PARAMETER_ID:
                    _TicketTypeParameterId = reader.ReadElementContentAsInt();
                    break;
                case OFFICER_ID:
                    _OfficerId = reader.ReadElementContentAsInt();
                    break;
                case DEVICE_ID:
                    // A DeviceId element always yields a value here; a missing element leaves the
                    // field as it was.
                    _DeviceId = reader.ReadElementContentAsInt();
                    break;
                case TICKET_NUMBERS:
                    _TicketNumbers = reader.ReadElementContentAsString();
                    break;
                case STATUS_BITMASK:
                    _StatusBitmask = reader.ReadElementContentAsEnum<StatusBitmaskFlags>();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Unlike WriteXml, this omits OfficerId and TicketTypeParameterId and writes the resolved
        /// TicketType and Device objects instead of their ids.
        /// </summary>
        protected override void WritePrintXml(XmlWriter writer)
        {
            writer.AddItem(TICKET_BOOK_ID  , _TicketBookId                   );
            writer.AddPrintItem(TICKET_TYPE, TicketType                      );
            writer.AddPrintItem(DEVICE     , Device                          );
            writer.AddItem(TICKET_NUMBERS  , _TicketNumbers                  );
            writer.AddItem(STATUS_BITMASK  , _StatusBitmask                  );

            base.WritePrintXml(writer);
        }
        #endregion Object Logic

        #region IChildOf<IOfficer> Implementation
        void IChildOf<IOfficer>.SetParent(IOfficer value)
        {
            // Goes through the Officer setter, so only OfficerId is stored and a null parent
            // throws ArgumentNullException.
            Officer = value;
        }
        #endregion IChildOf<IOfficer> Implementation

        #region Static Method(s)
        public static TicketBook GetTemplate()
        {
            return new TicketBook(TemplateParts.None);
        }

        public static TicketBook GetTemplate(TemplateParts templateParts)
        {
            return new TicketBook(templateParts);
        }
        #endregion Static Method(s)

        #region Check Methods
        /// <summary>
        /// A null StatusBitmask reads as None through TicketStatus, so a book with no status is not
        /// locked.
        /// </summary>
        public Boolean IsLocked
        {
            get
            {
                return (TicketStatus & StatusBitmaskFlags.Locked) == StatusBitmaskFlags.Locked;
            }
        }
        #endregion Check Methods

        #region Calculated Property(ies)
        #region TicketNumbersCollection
        /// <summary>
        /// The collection of ticket numbers contained in the ticket book. Ticket numbers
        /// can appear in the form of a number, or in the form of a range (i.e. 100-105 
        /// represents 100, 101, 102, 103, 104, 105) and ranges can be mixed and matched
        /// with single numbers for the equation: "10-15,20,23,30,32-40" 
        /// </summary>
        public RangeCollection<Int32> TicketNumbersCollection
        {
            get
            {
                // Created on first access only: the current text is parsed into it, and from then
                // on PropertyChanged keeps it in step with later TicketNumbers assignments.
                if (_TicketNumbersCollection == null)
                {
                    _TicketNumbersCollection = new RangeCollection<Int32>();
                    OnTicketNumbersChanged(_TicketNumbers);

                    PropertyChanged += OnPropertyChanged;
                }

                return _TicketNumbersCollection;
            }
        }
        private RangeCollection<Int32> _TicketNumbersCollection;
        #endregion TicketNumbersCollection

        #region TicketNumbersRemaining
        /// <summary>
        /// Returns the number of ticket numbers remaining in this ticket book.
        /// </summary>
        public Int32 TicketNumbersRemaining
        {
            get
            {
                // Computed from the collection on first read and cached; both change handlers
                // clear the cache so the next read recounts.
                if (_TicketNumbersRemaining == null)
                    _TicketNumbersRemaining = TicketNumbersCollection.RangeItemCount;

                return _TicketNumbersRemaining.GetValueOrDefault();
            }
        }
        private Nullable<Int32> _TicketNumbersRemaining;
        #endregion TicketNumbersRemaining

        #region TicketStatus
        public StatusBitmaskFlags TicketStatus
        {
            get
            {
                // Gives callers a non-nullable status, with None when the stored bitmask is null.
                return StatusBitmask.GetValueOrDefault();
            }
        }
        #endregion

        #region OnChanged Event Method(s)
        /// <summary>
        /// Reacts only to TicketNumbers changes; the text is compared with the collection's string
        /// form so that text which already matches the collection causes no rebuild.
        /// </summary>
        private void OnPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TICKET_NUMBERS)
            {
                if (_TicketNumbers != _TicketNumbersCollection.ToString())
                    OnTicketNumbersChanged(_TicketNumbers);
            }
        }

        /// <summary>
        /// Rebuilds the collection from text, for example "10-15,20", which the type converter
        /// turns into ranges that AddRange adds.
        /// </summary>
        private void OnTicketNumbersChanged(String newValue)
        {
            if (newValue != _TicketNumbersCollection.ToString())
            {
                // Unsubscribing first keeps Clear and AddRange from running
                // OnTicketNumbersCollectionChanged, which would log each item and write the text
                // back while the rebuild is still under way.
                _TicketNumbersCollection.CollectionChanged -= OnTicketNumbersCollectionChanged;
                _TicketNumbersCollection.Clear();

                // Null or empty text leaves the collection empty after Clear.
                if (!String.IsNullOrEmpty(newValue))
                    _TicketNumbersCollection.AddRange((IEnumerable<Range<Int32>>) RangeCollectionTypeConverter<Int32>.Default.ConvertFromString(newValue));
            }

            // Removing before adding ensures exactly one subscription whether or not the rebuild
            // above ran, so the handler never fires twice per change.
            _TicketNumbersCollection.CollectionChanged -= OnTicketNumbersCollectionChanged;
            _TicketNumbersCollection.CollectionChanged += OnTicketNumbersCollectionChanged;

            // Reset Ticket Numbers Remaining. Will be updated when someone accesses the propert.
            _TicketNumbersRemaining = null;
        }

        /// <summary>
        /// Runs when callers edit the collection directly; it logs each removed and added item
        /// under the ticket type's key, then writes the collection back into the text field.
        /// </summary>
        private void OnTicketNumbersCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Object item;

            if (e.OldItems != null)
            {
                foreach (Object o in e.OldItems)
                {
                    item = o;
                    // TicketType is looked up from the cache for each logged item, and its Key is
                    // read from the result.
                    DebugX.WriteLine("TicketBook {0} Remove {1}", TicketType.Key, item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (Object o in e.NewItems)
                {
                    item = o;
                    DebugX.WriteLine("TicketBook {0} Add {1}", TicketType.Key, item);
                }
            }

            // The text is written straight to the field, not through the TicketNumbers setter, so
            // no PropertyChanged is raised and OnPropertyChanged does not rebuild the collection
            // in response.
            String value = _TicketNumbersCollection.ToString();
            // An empty collection stores the literal "%%MAKE_NULL%%" rather than an empty string.
            _TicketNumbers = String.IsNullOrEmpty(value) ? "%%MAKE_NULL%%" : value;

            // Reset Ticket Numbers Remaining. Will be updated when someone accesses the propert.
            _TicketNumbersRemaining = null;
        }
        #endregion OnChanged Event Method(s)
        #endregion Calculated Property(ies)

        /// <summary>
        /// Read from the current configuration on every access, so it is shared by all books and
        /// not cached here.
        /// </summary>
        public static Int32 LowTicketsRemainingThreshold
        {
            get
            {
                return Configuration.Current.ClientShared.TicketBooks.LowTicketThreshold;
            }
        }

        #region Where Class
        /// <summary>
        /// Field descriptors for building queries on TicketBook; most use the column constants
        /// above, while ModifiedBy, ModifiedDate and Active are named by literal strings.
        /// </summary>
        public class Where
        {
            public static Field TicketBookId
            {
                get
                {
                    return Table<TicketBook>.Field(TICKET_BOOK_ID);
                }
            }

            public static Field TicketTypeParameterId
            {
                get
                {
                    return Table<TicketBook>.Field(TICKET_TYPE_PARAMETER_ID);
                }
            }

            public static Field OfficerId
            {
                get
                {
                    return Table<TicketBook>.Field(OFFICER_ID);
                }
            }

            public static Field DeviceId
            {
                get
                {
                    return Table<TicketBook>.Field(DEVICE_ID);
                }
            }

            public static Field TicketNumbers
            {
                get
                {
                    return Table<TicketBook>.Field(TICKET_NUMBERS);
                }
            }

            /// <summary>
            /// Typed as a BitmaskField so queries can work with StatusBitmaskFlags values rather
            /// than a plain field.
            /// </summary>
            public static BitmaskField<StatusBitmaskFlags> StatusBitmask
            {
                get
                {
                    return Table<TicketBook>.BitmaskField<StatusBitmaskFlags>(STATUS_BITMASK);
                }
            }

            public static Field ModifiedBy
            {
                get
                {
                    return Table<TicketBook>.Field("ModifiedBy");
                }
            }

            public static Field ModifiedDate
            {
                get
                {
                    return Table<TicketBook>.Field("ModifiedDate");
                }
            }

            public static Field Active
            {
                get
                {
                    return Table<TicketBook>.Field("Active");
                }
            }
        }
        #endregion Where Class

        #region StatusBitmaskFlags
        /// <summary>
        /// Values are single bits meant to be combined; IsLocked tests the Locked bit with a mask,
        /// so other bits may be set alongside it.
        /// </summary>
        [Flags]
        public enum StatusBitmaskFlags : int
        {
            None   = 0,
            Locked = 1,
        }
        #endregion StatusBitmaskFlags
    }
}
