using System;
using System.Collections.Generic;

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

        public bool TryLookup(int courtId, out ICourt result)
        {
            return TryGetValue(courtId, out result);
        }
    }
}
