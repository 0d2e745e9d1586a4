/*
 * Builds, once per value type, an object that bundles that type's null and empty checks, its
 * XSQL-null rule and an equality comparer, and caches it in one shared instance. The comparer
 * comes from the column comparer provider when that provider has one for the type; otherwise the
 * default comparer for the type is used. Info is a thin adapter that forwards each question to the
 * checker it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    /// <summary>
    /// The null, empty and XSQL-null rules and the comparer of a value type, as its columns use them.
    /// </summary>
    internal class XsqlValueInfoProvider
    {
        private static readonly XsqlValueInfoProvider _Default = new XsqlValueInfoProvider();
        private readonly IDictionary<Type, IXsqlValueInfo> _Cache = new Dictionary<Type, IXsqlValueInfo>();

        public static XsqlValueInfoProvider Default
        {
            get { return _Default; }
        }

        public IXsqlValueInfo GetXsqlValueInfo(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");

            // The lock covers both the cache check and the insert, so concurrent first requests
            // for one type build a single Info and every caller gets that same instance.
            lock (_Cache)
            {
                IXsqlValueInfo result;
                if (!_Cache.TryGetValue(type, out result))
                {
                    IEqualityComparer comparer;
                    if (!ColumnValueComparerProvider.Default.TryGetItem(type, out comparer))
                        comparer = EqualityComparer.GetDefault(type);
                    // The Info is created on the first request for a type and stored, and later
                    // requests return it without asking the providers again.
                    _Cache[type] = result = new Info(NullOrEmptyCheckerProvider.Default.GetItem(type), XsqlNullCheckerProvider.Default.GetItem(type), comparer);
                }
                return result;
            }
        }

        private class Info : IXsqlValueInfo
        {
            private readonly INullOrEmptyChecker _NullOrEmpty;
            private readonly IXsqlNullChecker _XsqlNull;

            public Info(INullOrEmptyChecker nullOrEmpty, IXsqlNullChecker xsqlNull, IEqualityComparer comparer)
            {
                _NullOrEmpty = nullOrEmpty;
                _XsqlNull = xsqlNull;
                Comparer = comparer;
            }

            public bool IsXsqlNullSupported { get { return _XsqlNull.CanBeXsqlNull; } }
            public object XsqlNull { get { return _XsqlNull.XsqlNullValue; } }
            public IEqualityComparer Comparer { get; private set; }
            public bool IsNull(object value) { return _NullOrEmpty.IsNull(value); }
            public bool IsEmpty(object value) { return _NullOrEmpty.IsEmpty(value); }
            public bool IsNullOrEmpty(object value) { return _NullOrEmpty.IsNullOrEmpty(value); }
            public bool IsXsqlNull(object value) { return _XsqlNull.IsXsqlNull(value); }
        }
    }
}
