/*
 * Base for providers that turn a data descriptor and a list of custom lookup property descriptors
 * into an evaluation collection. TryGetValue asks the subclass for a data builder and passes it,
 * with the property descriptors, to CustomLookupBuilder.TryGet. It then lets the subclass build
 * the collection from that data. Subclasses supply only these two abstract steps.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
    public abstract class CustomLookupEvaluationCollectionProviderBase<TDataDescriptor, TData> : AssociatedItemProviderBase<TDataDescriptor, IList<ICustomLookupPropertyDescriptor>, IEvaluationCollection>
        where TDataDescriptor : class
    {
        protected override bool TryGetValue(TDataDescriptor dataDescriptor, IList<ICustomLookupPropertyDescriptor> propertyDescriptors, out IEvaluationCollection result)
        {
            // The busy handler is disposed when the method returns, whether the steps succeed or
            // not.
            using (BusyHandler.Default.CreateHandler("LoadCustomLookupEvaluations"))
            {
                result = null;
                TData data;

                // The checks short-circuit in order. A null descriptor, a null or empty property
                // list, or any failed step returns false and skips every later step, and result
                // stays null unless the last step sets it.
                return dataDescriptor != null
                       && propertyDescriptors != null
                       && propertyDescriptors.Count > 0
                       && TryGetData(dataDescriptor, propertyDescriptors, out data)
                       && TryCreateEvaluationCollection(dataDescriptor, data, propertyDescriptors, out result);
            }
        }

        private bool TryGetData(TDataDescriptor dataDescriptor, IList<ICustomLookupPropertyDescriptor> propertyDescriptors, out TData result)
        {
            result = default(TData);
            IEvaluationDataBuilder<TData> dataBuilder;

            // A failed builder creation skips CustomLookupBuilder.TryGet, leaving result at
            // default(TData).
            return TryCreateDataBuilder(dataDescriptor, out dataBuilder)
                   && CustomLookupBuilder.TryGet(propertyDescriptors, dataBuilder, out result);
        }

        protected abstract bool TryCreateDataBuilder(TDataDescriptor value, out IEvaluationDataBuilder<TData> result);
        protected abstract bool TryCreateEvaluationCollection(TDataDescriptor dataDescriptor, TData data, IList<ICustomLookupPropertyDescriptor> propertyDescriptors, out IEvaluationCollection result);
    }
}
