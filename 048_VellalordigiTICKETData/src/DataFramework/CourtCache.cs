using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Caches the active courts by id; Default is one shared instance.
    /// </summary>
    public class CourtCache : DatabaseObjectCacheBase<int, ICourt>
    {
        private static readonly CourtCache _Default = new CourtCache();

        public static CourtCache Default
        {
            get { return _Default; }
        }

        protected override IDatabaseObject LoadTemplate
        {
            get { return new Court(DataFrameworkObject.AllAvailableTemplateParts) { Active = true }; }
        }

        public override Type ObjectType
        {
            get { return typeof(Court); }
        }

        public CourtCache()
            : base(null, EqualityComparer<int>.Default)
        {
        }

        public ICourt Lookup(int courtId)
        {
            return this[courtId];
        }

        /// <summary>
        /// The courts of the court type with the key (e.g. "CIRCUIT"), in cache order.
        /// </summary>
        public IReadOnlyList<ICourt> Lookup(string courtTypeKey)
        {
            return this.Where(x => x.CourtType != null && string.Equals(x.CourtType.Key, courtTypeKey, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// The courts of the court type, in cache order.
        /// </summary>
        public IReadOnlyList<ICourt> Lookup(IParameter courtType)
        {
            if (courtType == null) throw new ArgumentNullException("courtType");

            return this.Where(x => x.CourtTypeParameterId == courtType.ParameterId).ToList();
        }

        public bool TryLookup(int courtId, out ICourt result)
        {
            return TryGetValue(courtId, out result);
        }
    }
}
