/*
 * Pairs a custom lookup type parameter with the Type that its stored value is deserialized into.
 * The string constructor resolves the parameter through ParameterCache.Default by looking up a
 * CustomLookup "Type" with the given key. The other constructor takes the parameter as given. The
 * private setters leave both values fixed after construction.
 */
using System;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
    internal class CustomLookupDescriptor : ICustomLookupDescriptor
    {
        #region constructors

        public CustomLookupDescriptor(IParameter customLookupType, Type deserializedValueType)
        {
            CustomLookupType = customLookupType;
            DeserializedValueType = deserializedValueType;
        }

        public CustomLookupDescriptor(string customLookupTypeKey, Type deserializedValueType)
        {
            CustomLookupType = ParameterCache.Default.Lookup<CustomLookup>("Type", customLookupTypeKey);
            DeserializedValueType = deserializedValueType;
        }

        #endregion

        #region instance fields

        private IParameter _customLookupType;
        private Type _deserializedValueType;

        #endregion

        #region instance properties

        public IParameter CustomLookupType
        {
            get { return _customLookupType; }
            private set { _customLookupType = value; }
        }

        public Type DeserializedValueType
        {
            get { return _deserializedValueType; }
            private set { _deserializedValueType = value; }
        }

        #endregion
    }
}
