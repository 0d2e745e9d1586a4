/*
 * Builds an address result from a context of address components, reading each component the
 * context holds and copying its value and any warnings into a new DecodedAddress.
 * CreateDecodedObject is the override that fills the result. The two TryDecode variants first
 * remove one group of components from the context and then run the inherited TryDecode on what
 * remains. TryDecodeCityStateZip drops the street-line components, and TryDecodeStreet drops city,
 * state and zip. Because the removal changes the caller's context, a context passed to one variant
 * no longer holds the removed components afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.Address
{
    internal class AddressContextDecoder : ObjectContextDecoder<AddressComponent, IDecodedAddress>
    {
        /// <summary>
        /// A component the context lacks leaves its property null. Warnings are added only when
        /// there is at least one, so ComponentWarnings ends up keyed by exactly the components that
        /// carry warnings. Each component is looked up once, so no key is added twice.
        /// </summary>
        protected override IDecodedAddress CreateDecodedObject(ObjectContext<AddressComponent> context)
        {
            var decoded = new DecodedAddress();
            ComponentContext<AddressComponent> componentContext;
            if (context.TryGetContext(AddressComponent.StreetNumber, out componentContext))
            {
                decoded.StreetNumber = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.Predirectional, out componentContext))
            {
                decoded.Direction = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.StreetName, out componentContext))
            {
                decoded.StreetName = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.Suffix, out componentContext))
            {
                decoded.Suffix = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.Postdirectional, out componentContext))
            {
                decoded.PostDirection = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.SecondaryUnit, out componentContext))
            {
                // The secondary unit holds two parts, so its context is cast to the multi-valued
                // form. A context of any other type would throw InvalidCastException here. For a
                // value of "APT#@!4B", Values is ["APT", "4B"], giving SecondaryUnit "APT" and
                // SecondaryNumber "4B". Any parts after the second are ignored.
                var unitComponentContext = ((MultiValuedComponentContext<AddressComponent>) componentContext);
                if (null != unitComponentContext.Values && unitComponentContext.Values.Length > 0)
                {
                    decoded.SecondaryUnit = unitComponentContext.Values[0];
                    if (unitComponentContext.Values.Length > 1)
                        decoded.SecondaryNumber = unitComponentContext.Values[1];
                }
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.City, out componentContext))
            {
                decoded.City = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.State, out componentContext))
            {
                // A null or empty state value leaves State null instead of passing it to
                // StateConverter.Convert.
                decoded.State = string.IsNullOrEmpty(componentContext.Value) ? null : (State?)StateConverter.Convert(componentContext.Value);
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            if (context.TryGetContext(AddressComponent.Zip, out componentContext))
            {
                decoded.ZipCode = componentContext.Value;
                if (componentContext.Warnings.Any())
                    decoded.ComponentWarnings.Add(componentContext.Component, componentContext.Warnings);
            }
            return decoded;
        }

        public bool TryDecodeCityStateZip(ObjectContext<AddressComponent> context, out IDecodedAddress result)
        {
            // Each removed component must be in the context, since the indexer uses First and
            // throws otherwise. Removing the components keeps them out of the decode that follows.
            context[AddressComponent.StreetNumber].Remove();
            context[AddressComponent.Predirectional].Remove();
            context[AddressComponent.StreetName].Remove();
            context[AddressComponent.Suffix].Remove();
            context[AddressComponent.Postdirectional].Remove();
            context[AddressComponent.SecondaryUnit].Remove();
            return TryDecode(context, out result);
        }

        public bool TryDecodeStreet(ObjectContext<AddressComponent> context, out IDecodedAddress result)
        {
            // Removes city, state and zip so that only street-line components take part in the
            // decode.
            context[AddressComponent.City].Remove();
            context[AddressComponent.State].Remove();
            context[AddressComponent.Zip].Remove();
            return TryDecode(context, out result);
        }
    }
}
