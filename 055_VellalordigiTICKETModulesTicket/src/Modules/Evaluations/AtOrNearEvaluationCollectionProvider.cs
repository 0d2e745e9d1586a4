using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations
{
    /// <summary>
    /// Collects the at-or-near item providers a module adds for a location type; their custom
    /// lookup data become one evaluation each, in the order added.
    /// </summary>
    public class AtOrNearEvaluationCollectionProvider : CustomLookupGroupedIdEvaluationCollectionProviderBase
    {
        private readonly List<InputElementGroupedIdToCollectionProvider> _Providers = new List<InputElementGroupedIdToCollectionProvider>();

        public AtOrNearEvaluationCollectionProvider(IParameter atOrNearType)
        {
            if (atOrNearType == null)
            {
                throw new ArgumentNullException("atOrNearType");
            }
            AtOrNearType = atOrNearType;
        }

        /// <summary>
        /// The at-or-near type (address, intersection, ramp, free form …) the evaluations are for.
        /// </summary>
        public IParameter AtOrNearType { get; private set; }

        protected override IEnumerable<IEvaluationProvider<IGroupedIdCollection>> GroupedIdEvaluationProviders
        {
            get { return _Providers; }
        }

        public void Add(InputElementGroupedIdToCollectionProvider item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            _Providers.Add(item);
        }
    }
}
