/*
 * Caches officers by integer id in a shared default instance. Missing entries load through a
 * template Officer that takes its OfficerId from this cache's OfficerId and is marked active.
 */
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class OfficerCache : DatabaseObjectCacheBase<int, IOfficer>
    {
        private static OfficerCache _Default = new OfficerCache();
        private int _OfficerId;

        /// <summary>
        /// A new template is built on each read, so it always carries the current OfficerId.
        /// </summary>
        protected override IDatabaseObject LoadTemplate
        {
            get
            {
                return new Officer(DataFrameworkObject.AllAvailableTemplateParts)
                {
                    OfficerId = OfficerId,
                    Active = true
                };
            }
        }

        public override System.Type ObjectType
        {
            get { return typeof (Officer); }
        }

        public OfficerCache()
            : base(null, EqualityComparer<int>.Default)
        {
        }

        public IOfficer Lookup(int officerId)
        {
            return this[officerId];
        }

        public static OfficerCache Default
        {
            get { return _Default; }
        }

        public int OfficerId
        {
            get { return _OfficerId; }
            set
            {
                if (_OfficerId != value)
                {
                    _OfficerId = value;
                    // Cached officers were loaded under the previous OfficerId template, so any
                    // change empties the cache.
                    Clear();
                }
            }
        }
    }
}
