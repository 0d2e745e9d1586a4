/*
 * Builds a lazily cached map from value names to factory delegates supplied by a subclass, and
 * TryCreate runs the factory for a name and attaches the new value to the owner object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
    internal abstract class CoercibleValueProvider<TOwner> : ICoercibleValueProvider<TOwner> where TOwner : IExtensibleObject<TOwner>
    {
        protected abstract IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TOwner>>> GetCreateValueDelegates();

        private Dictionary<String, CreateCoercibleValueDelegate<TOwner>> _CreateValueDelegateDictionary;
        private Dictionary<string, CreateCoercibleValueDelegate<TOwner>> CreateValueDelegateDictionary
        {
            get
            {
                // The map is built on first access and reused, so a subclass's
                // GetCreateValueDelegates runs once per instance.
                if (_CreateValueDelegateDictionary == null)
                {
                    var createValueDelegates = GetCreateValueDelegates();
                    // A null sequence gives an empty map, so every lookup then fails, while
                    // duplicate keys make ToDictionary throw.
                    _CreateValueDelegateDictionary = createValueDelegates != null ? createValueDelegates.ToDictionary(x => x.Key, y => y.Value) : new Dictionary<string, CreateCoercibleValueDelegate<TOwner>>();
                }
                return _CreateValueDelegateDictionary;
            }
        }

        public bool TryCreate(TOwner associatedObject, string name, out ICoercibleValue<TOwner> result)
        {
            // A null or empty name skips the lookup and returns false with a null result.
            if (!String.IsNullOrEmpty(name))
            {
                CreateCoercibleValueDelegate<TOwner> createDelegate;
                // Keys use the default string comparer, so matching is case-sensitive.
                if (CreateValueDelegateDictionary.TryGetValue(name, out createDelegate))
                {
                    result = createDelegate(associatedObject);
                    ((IExtension<TOwner>)result).Attach(associatedObject);
                    return true;
                }
            }
            result = null;
            return false;
        }
    }
}
