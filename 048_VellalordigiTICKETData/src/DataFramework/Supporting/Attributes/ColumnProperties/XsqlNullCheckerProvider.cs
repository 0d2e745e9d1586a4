/*
 * Gives out a fresh checker for each requested type, with nothing cached. The checker tells
 * whether the type has a marker value for SQL NULL and tests values against it. The type test is
 * exact, so DateTime? and Guid? get no marker and only plain DateTime and Guid get one.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    /// <summary>
    /// Value types that cannot hold null stand for SQL NULL with a marker: DateTime.MinValue and
    /// Guid.Empty. Other types have no marker.
    /// </summary>
    internal class XsqlNullCheckerProvider : AssociatedItemProviderBase<Type, IXsqlNullChecker>
    {
        private static readonly XsqlNullCheckerProvider _Default = new XsqlNullCheckerProvider();

        public static XsqlNullCheckerProvider Default
        {
            get { return _Default; }
        }

        protected override bool TryGetValue(Type value, out IXsqlNullChecker result)
        {
            result = null;
            if (value == null) return false;

            object marker = null;
            if (value == typeof(DateTime)) marker = DateTime.MinValue;
            else if (value == typeof(Guid)) marker = Guid.Empty;

            result = new Checker(marker);
            return true;
        }

        private class Checker : IXsqlNullChecker
        {
            public Checker(object marker)
            {
                XsqlNullValue = marker;
            }

            public bool CanBeXsqlNull
            {
                get { return XsqlNullValue != null; }
            }

            public object XsqlNullValue { get; private set; }

            public bool IsXsqlNull(object value)
            {
                // The marker sits on the left of Equals, so a null value compares false. A type
                // without a marker answers false for every value.
                return CanBeXsqlNull && XsqlNullValue.Equals(value);
            }
        }
    }
}
