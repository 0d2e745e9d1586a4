/*
 * Builds a Name from a decoded name context by copying each component's value into the matching
 * property. A component missing from the context leaves its property null, and a component's
 * warnings are recorded only when it has any.
 */
using System.Linq;
using Vellalor.digiTICKET.Decoding.Address;

namespace Vellalor.digiTICKET.Decoding.Name
{
    internal class NameContextDecoder : ObjectContextDecoder<NameComponent, Name>
    {
        /// <summary>
        /// Each component is looked up once, so ComponentWarnings.Add never receives the same key
        /// twice. As an out argument, ct is reassigned by every TryGetContext call.
        /// </summary>
        protected override Name CreateDecodedObject(ObjectContext<NameComponent> context)
        {
            var result = new Name();

            ComponentContext<NameComponent> ct;
            if (context.TryGetContext(NameComponent.Title, out ct))
            {
                result.Title = ct.Value;
                if (ct.Warnings.Any()) { result.ComponentWarnings.Add(ct.Component, ct.Warnings); }
            }
            if (context.TryGetContext(NameComponent.First, out ct))
            {
                result.FirstName = ct.Value;
                if (ct.Warnings.Any()) { result.ComponentWarnings.Add(ct.Component, ct.Warnings); }
            }
            if (context.TryGetContext(NameComponent.Middle, out ct))
            {
                result.MiddleNames = ct.Value;
                if (ct.Warnings.Any()) { result.ComponentWarnings.Add(ct.Component, ct.Warnings); }
            }
            if (context.TryGetContext(NameComponent.Last, out ct))
            {
                result.LastName = ct.Value;
                if (ct.Warnings.Any()) { result.ComponentWarnings.Add(ct.Component, ct.Warnings); }
            }
            if (context.TryGetContext(NameComponent.Suffix, out ct))
            {
                result.Suffix = ct.Value;
                if (ct.Warnings.Any()) { result.ComponentWarnings.Add(ct.Component, ct.Warnings); }
            }

            return result;
        }
    }
}
