using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    /// <summary>
    /// Null/empty rules of a column type: null counts where the type can hold it; an empty string,
    /// or an unset DateTime or Guid, counts as empty.
    /// </summary>
    internal class NullOrEmptyCheckerProvider : AssociatedItemProviderBase<Type, INullOrEmptyChecker>
    {
        private static readonly NullOrEmptyCheckerProvider _Default = new NullOrEmptyCheckerProvider();
        private readonly IDictionary<Type, INullOrEmptyChecker> _Cache = new Dictionary<Type, INullOrEmptyChecker>();

        public static NullOrEmptyCheckerProvider Default
        {
            get { return _Default; }
        }

        protected override bool TryGetValue(Type value, out INullOrEmptyChecker result)
        {
            result = null;
            if (value == null) return false;

            lock (_Cache)
            {
                if (!_Cache.TryGetValue(value, out result))
                    _Cache[value] = result = Create(value);
            }
            return true;
        }

        protected virtual INullOrEmptyChecker Create(Type type)
        {
            // A DateTime or Guid that was never set holds its XSQL-null marker, which counts as empty.
            var valueType = Nullable.GetUnderlyingType(type) ?? type;
            object emptyValue = valueType == typeof(string) ? string.Empty : valueType == typeof(DateTime) ? (object)DateTime.MinValue : valueType == typeof(Guid) ? (object)Guid.Empty : null;
            return new Checker(!type.IsValueType || valueType != type, emptyValue);
        }

        /// <summary>
        /// Empty means equal to the type's empty value, if it has one.
        /// </summary>
        protected class Checker : INullOrEmptyChecker
        {
            private readonly object _EmptyValue;

            public Checker(bool canBeNull, object emptyValue)
            {
                CanBeNull = canBeNull;
                _EmptyValue = emptyValue;
            }

            public bool CanBeEmpty
            {
                get { return _EmptyValue != null; }
            }

            public bool CanBeNull { get; private set; }

            public bool IsEmpty(object value)
            {
                return CanBeEmpty && value != null && value.Equals(_EmptyValue);
            }

            public bool IsNull(object value)
            {
                return value == null;
            }

            public bool IsNullOrEmpty(object value)
            {
                return IsNull(value) || IsEmpty(value);
            }
        }
    }

    /// <summary>
    /// For keys the type's default counts as empty too: an id of 0 or an empty Guid marks a row not
    /// saved yet.
    /// </summary>
    internal class NullOrEmptyKeyCheckerProvider : NullOrEmptyCheckerProvider
    {
        private static readonly NullOrEmptyKeyCheckerProvider _Default = new NullOrEmptyKeyCheckerProvider();

        public static new NullOrEmptyKeyCheckerProvider Default
        {
            get { return _Default; }
        }

        protected override INullOrEmptyChecker Create(Type type)
        {
            var valueType = Nullable.GetUnderlyingType(type) ?? type;
            var emptyValue = valueType == typeof(string) ? string.Empty : valueType.IsValueType ? Activator.CreateInstance(valueType) : null;
            return new Checker(!type.IsValueType || valueType != type, emptyValue);
        }
    }
}
