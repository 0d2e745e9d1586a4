/*
 * Abstract base for custom lookup providers whose data is a list of grouped id collections, one
 * per evaluation provider. A non-empty descriptor list gets a data builder. The built data is then
 * handed, entry by entry, to the subclass's evaluation providers. The result is an evaluation
 * collection only if every provider succeeds.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
    public abstract class CustomLookupGroupedIdEvaluationCollectionProviderBase : CustomLookupEvaluationCollectionProviderBase<IList<IGroupedIdCollectionDescriptor>, IList<IGroupedIdCollection>>
    {
        protected abstract IEnumerable<IEvaluationProvider<IGroupedIdCollection>> GroupedIdEvaluationProviders { get; }

        #region CustomLookupEvaluationCollectionProviderBase<IList<IGroupedIdCollectionDescriptor>,IList<IGroupedIdCollection>> Members

        protected override bool TryCreateDataBuilder(IList<IGroupedIdCollectionDescriptor> value, out IEvaluationDataBuilder<IList<IGroupedIdCollection>> result)
        {
            // A null or empty descriptor list yields no builder and false.
            result = value == null || value.Count <= 0 ? null : new GroupedIdCollectionsDataBuilder(value);
            return result != null;
        }

        protected override bool TryCreateEvaluationCollection(IList<IGroupedIdCollectionDescriptor> dataDescriptor, IList<IGroupedIdCollection> data, IList<ICustomLookupPropertyDescriptor> propertyDescriptors, out IEvaluationCollection result)
        {
            result = null;
            if (data != null)
            {
                var collection = new EvaluationCollection();
                // Providers and data entries are paired by position: the first provider gets
                // data[0], the second data[1], and so on.
                int currentIndex = 0;
                foreach (var evaluationProvider in this.GroupedIdEvaluationProviders)
                {
                    // The data list must hold at least as many entries as the enumeration yields
                    // providers.
                    if (!evaluationProvider.TryGetItem(data[currentIndex++], out var evaluation))
                    {
                        // One failing provider discards the whole collection, so with three
                        // providers a failure at the second returns null and false even though the
                        // first succeeded.
                        collection = null;
                        break;
                    }

                    collection.Add(evaluation);
                }

                result = collection;
            }

            return result != null;
        }

        #endregion
    }
}
