/*
 * Query predicate that matches every record: it reports itself as empty, describes itself as "All
 * Records", and accepts any record context given to Invoke.
 */
using System;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates
{
    class AllRecordsQueryPredicate : QueryPredicate
    {
        #region properties
        internal override bool IsEmpty
        {
            get 
	        {
                return true;
	        }
        }
        #endregion
        #region methods
        public AllRecordsQueryPredicate(Type objectType, Type[] knownTypes)
            : base(objectType, knownTypes)
        { }

        protected override string GetQueryDescription()
        {
            return "All Records";
        }

        /// <summary>
        /// Returns true for any context, so no record is ever filtered out.
        /// </summary>
        internal override bool Invoke(RecordPredicateContext context)
        {
            return true;
        }        
        #endregion
    }
}
