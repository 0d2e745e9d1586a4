/*
 * Loads named groups of customer-specific lookup parameters from the shared ParameterCache and
 * exposes single entries through fixed keys. Each category class derives from
 * CustomerParameterCategory. Its constructor resolves the category name, which is the runtime type
 * name unless overridden, checks that the cache lists it, and takes a list of its entries for
 * enumeration and indexing. Keyed properties go through GetParameterSafe, which asks the cache
 * again on each call and shows a warning instead of throwing when the key is absent.
 * BelraVioParameters holds one instance of each category, so creating it runs every category
 * lookup at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
    /// <summary>
    /// Creating an instance constructs all thirteen categories below in field order, so each
    /// category missing from the cache raises its own warning during construction.
    /// </summary>
    public class BelraVioParameters
    {
        public AtOrNearTypes AtOrNearTypes = new AtOrNearTypes();
        public CourtTypes CourtTypes = new CourtTypes();
        public FineAdjustments FineAdjustments = new FineAdjustments();
        public GrantTicketTypes GrantTicketTypes = new GrantTicketTypes();
        public OrdinanceCategories5 OrdinanceCategories5FixItTicket = new OrdinanceCategories5();
        public OrdinanceCategories6 OrdinanceCategories6CitationType = new OrdinanceCategories6();
        public OrdinanceCategories7 OrdinanceCategories7OffenseType = new OrdinanceCategories7();
        public RadarNumber RadarNumber = new RadarNumber();
        public SpeedDeterminations SpeedDeterminations = new SpeedDeterminations();
        public TicketResolutions TicketResolutions = new TicketResolutions();
        public TicketTypes TicketTypes = new TicketTypes();
        public TicketPrefix TicketPrefix = new TicketPrefix();
        public TicketSuffix TicketSuffix = new TicketSuffix();
    }

    /// <summary>
    /// Enumeration and the indexer use a list filled in the constructor, while keyed access goes to
    /// the cache on every call, so the two can differ if the cache changes after construction.
    /// </summary>
    public abstract class CustomerParameterCategory : IEnumerable<IParameter>
    {
        private const string GetParameterFailedTitle = "Parameter Error";
        private const string GetParameterFailedMessage = "Unable to get parameter {0} in category {1}";
        private const string GetCategoryFailedMessage = "Unable to get parameter category {0}";

        /// <summary>
        /// Fixed at construction; TryGetParameter reads it and returns false for every key if the
        /// category was not listed at that time.
        /// </summary>
        private bool _Exists;
        private List<IParameter> _list;

        /// <summary>
        /// Defaults to the runtime type name, e.g. CourtTypes looks up the category "CourtTypes".
        /// The base constructor reads this property, so an override runs before the derived
        /// constructor body and must not depend on derived instance state; the overrides here
        /// return constants.
        /// </summary>
        public virtual string Category
        {
            get
            {
                return GetType().Name;
            }
        }

        public bool Exists
        {
            get
            {
                return _Exists;
            }
        }

        public CustomerParameterCategory()
        {
            _Exists = ParameterCache.Default.ParameterCategories.Contains(Category);

            // The list starts empty, so enumeration and the indexer still work when the category
            // is missing or the lookup below fails.
            _list = new List<IParameter>();

            IReadOnlyList<IParameter> cacheEntry;
            if (_Exists)
            {
                // If the category is listed but this lookup fails, the list stays empty and no
                // warning is shown.
                if (ParameterCache.Default.TryLookup(Category, out cacheEntry))
                {
                    // ToList builds a separate list, so later enumeration shows the entries as
                    // they were at construction.
                    _list = cacheEntry.ToList();
                }
            }
            else
            {
                // A missing category only warns; the object is still usable, but every keyed
                // lookup on it then returns null.
                ShowWarning(String.Format(GetCategoryFailedMessage, Category));
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the key is absent, after showing a warning that
        /// names both key and category, so callers of the keyed properties must handle null.
        /// </summary>
        public IParameter GetParameterSafe(string key)
        {
            IParameter parameter = null;
            if (!TryGetParameter(key, out parameter))
            {
                ShowWarning(String.Format(GetParameterFailedMessage, key, Category));
            }
            return parameter;
        }

        public bool TryGetParameter(string key, out IParameter retVal)
        {
            // Cleared first so that a missing category gives null without querying the cache.
            retVal = null;
            if (!Exists)
            {
                return false;
            }
            // Keys are resolved within this category only, so the same key, such as "OTHER", can
            // exist separately in several categories.
            return ParameterCache.Default.TryLookup(Category, key, out retVal);
        }

        private void ShowWarning(string error)
        {
            MessageHandler.ShowWarning(error, GetParameterFailedTitle);
        }

        #region IEnumerator<IParameter> member

        /// <summary>
        /// Indexes the list taken at construction; an index outside it throws as a List index does,
        /// including any index on an empty category.
        /// </summary>
        public IParameter this[int index]
        {
            get
            {
                return _list[index];
            }
        }

        public IEnumerator<IParameter> GetEnumerator()
        {

            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    public class TicketSuffix : CustomerParameterCategory
    {
        #region properties
        /// <summary>
        /// Replaces the default type-name lookup, so this class reads the "AlphaSuffix" category
        /// rather than "TicketSuffix".
        /// </summary>
        public override string Category
        {
            get
            {
                return "AlphaSuffix";
            }
        }

        public IParameter VeldabexAlphaSuffix
        {
            get
            {
                return GetParameterSafe("CASPERALPHASUFFIX");
            }
        }
        #endregion
    }

    public class AtOrNearTypes : CustomerParameterCategory
    {
        #region properties
        public IParameter Address
        {
            get
            {
                return GetParameterSafe("ADD");
            }
        }
        #endregion
    }

    public class CourtTypes : CustomerParameterCategory
    {
        #region properties
        public IParameter Municipal
        {
            get
            {
                return GetParameterSafe("MUNICIPAL");
            }
        }

        public IParameter Parking
        {
            get
            {
                return GetParameterSafe("PARKING");
            }
        }
        #endregion
    }

    public class TicketPrefix : CustomerParameterCategory
    {
        #region properties
        /// <summary>
        /// Replaces the default type-name lookup, so this class reads the "EntityId" category
        /// rather than "TicketPrefix".
        /// </summary>
        public override string Category
        {
            get
            {
                return "EntityId";
            }
        }

        public IParameter VeldabexEntityId
        {
            get
            {
                return GetParameterSafe("CASPERENTITYID");
            }
        }
        #endregion
    }

    public class FineAdjustments : CustomerParameterCategory
    {
        #region properties
        public IParameter Seatbelt
        {
            get
            {
                return GetParameterSafe("SEATBELT");
            }
        }

        public IParameter Crash
        {
            get
            {
                return GetParameterSafe("CRASH");
            }
        }
        #endregion
    }

    public class GrantTicketTypes : CustomerParameterCategory
    {
        #region properties
        public IParameter DUI
        {
            get
            {
                return GetParameterSafe("DUI");
            }
        }

        public IParameter HVE
        {
            get
            {
                return GetParameterSafe("HVE");
            }
        }

        public IParameter OTHER
        {
            get
            {
                return GetParameterSafe("OTHER");
            }
        }
        #endregion
    }

    public class OrdinanceCategories5 : CustomerParameterCategory
    {
        #region properties
        public IParameter IsFixItTicket
        {
            get
            {
                return GetParameterSafe("IsFixItTicket");
            }
        }

        public IParameter IsNotFixItTicket
        {
            get
            {
                return GetParameterSafe("IsNotFixItTicket");
            }
        }
        #endregion
    }

    public class OrdinanceCategories6 : CustomerParameterCategory
    {
        #region properties
        public IParameter MV
        {
            get
            {
                return GetParameterSafe("MV");
            }
        }

        public IParameter PV
        {
            get
            {
                return GetParameterSafe("PV");
            }
        }

        public IParameter RV
        {
            get
            {
                return GetParameterSafe("RV");
            }
        }
        #endregion
    }

    public class OrdinanceCategories7 : CustomerParameterCategory
    {
        #region properties
        public IParameter Infraction
        {
            get
            {
                return GetParameterSafe("INFRACTION");
            }
        }

        public IParameter Misdemeanor
        {
            get
            {
                return GetParameterSafe("MISDEMEANOR");
            }
        }
        #endregion
    }

    public class RadarNumber : CustomerParameterCategory
    {
        #region properties
        public IParameter Minimum
        {
            get
            {
                // Both bounds come back as parameter entries; nothing here parses them or compares
                // them.
                return GetParameterSafe("RadarNumberMin");
            }
        }

        public IParameter Maximum
        {
            get
            {
                return GetParameterSafe("RadarNumberMax");
            }
        }
        #endregion
    }

    public class SpeedDeterminations : CustomerParameterCategory
    {
        #region properties
        public IParameter Lidar
        {
            get
            {
                return GetParameterSafe("LIDAR");
            }
        }

        public IParameter Other
        {
            get
            {
                return GetParameterSafe("OTHER");
            }
        }

        public IParameter Radar
        {
            get
            {
                return GetParameterSafe("RADAR");
            }
        }
        #endregion
    }

    public class TicketResolutions : CustomerParameterCategory
    {
        #region properties
        public IParameter Jail
        {
            get
            {
                return GetParameterSafe("JAIL");
            }
        }

        public IParameter Other
        {
            get
            {
                return GetParameterSafe("OTHER");
            }
        }

        public IParameter SignedPersonalRecog
        {
            get
            {
                return GetParameterSafe("SIGNED PERSONAL RECOG");
            }
        }
        #endregion
    }

    public class TicketTypes : CustomerParameterCategory
    {
        #region properties
        public IParameter Standard
        {
            get
            {
                return GetParameterSafe("STANDARD");
            }
        }
        #endregion
    }
}
