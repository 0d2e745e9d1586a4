/*
 * Maps a runtime Type to a handler of type T that a subclass supplies: a fixed set of common value
 * types, string and byte[] each come from their own abstract property, while enums, nullables and
 * extra listed types come from abstract factory methods. TryGetHandler reports an unsupported type
 * by returning false, and GetHandler turns that into an InvalidOperationException.
 * CachedTypeHandlerSelector layers a per-instance concurrent cache over the lookup, which
 * subclasses can also seed through Add.
 */
#region Using Directives

using System;

#endregion

namespace Vellalor.digiTICKET.Utilities.Converters
{
    public abstract class TypeHandlerSelector<T>
    {
        #region Properties

        protected abstract T BooleanHandler { get; }
        protected abstract T ByteHandler { get; }
        protected abstract T ByteArrayHandler { get; }
        protected abstract T DateTimeHandler { get; }
        protected abstract T DecimalHandler { get; }
        protected abstract T DoubleHandler { get; }
        protected abstract T FloatHandler { get; }
        protected abstract T GuidHandler { get; }
        protected abstract T Int16Handler { get; }
        protected abstract T Int32Handler { get; }
        protected abstract T Int64Handler { get; }
        protected abstract T StringHandler { get; }
        protected abstract T TimeSpanHandler { get; }
        protected abstract T UnsignedInt16Handler { get; }
        protected abstract T UnsignedInt32Handler { get; }
        protected abstract T UnsignedInt64Handler { get; }

        /// <summary>
        /// Extra types the subclass supports; they are consulted only after the exact, enum and
        /// nullable checks have all failed.
        /// </summary>
        protected abstract Type[] OtherSupportedTypes { get; }

        #endregion Properties

        #region Methods

        public virtual T GetHandler(Type value)
        {
            T result;
            if (!TryGetHandler(value, out result))
            {
                // The message is built with the invariant culture and names the requested type.
                throw new InvalidOperationException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                  "{0} does not support type '{1}'",
                                  typeof(SystemTypeConverter).FriendlyName(),
                                  value
                    )
                );
            }
            return result;
        }

        protected abstract T GetFlagsEnumHandler(Type enumType);
        protected abstract T GetEnumHandler(Type enumType);
        protected abstract T GetNullableHandler(Type baseType);
        protected abstract T GetOtherSupportedTypeHandler(Type type);


        public virtual bool TryGetHandler(Type value, out T result)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            var success = true;

            // Tests run in a fixed order and the first match wins: the sixteen exact types, then
            // enums, split on whether the enum type itself carries [Flags], then nullables, handed
            // the type from GetNullableBaseType, then OtherSupportedTypes.
            if (value == typeof(bool))
                result = BooleanHandler;
            else if (value == typeof(byte))
                result = ByteHandler;
            else if (value == typeof(byte[]))
                result = ByteArrayHandler;
            else if (value == typeof(DateTime))
                result = DateTimeHandler;
            else if (value == typeof(decimal))
                result = DecimalHandler;
            else if (value == typeof(double))
                result = DoubleHandler;
            else if (value == typeof(float))
                result = FloatHandler;
            else if (value == typeof(Guid))
                result = GuidHandler;
            else if (value == typeof(Int16))
                result = Int16Handler;
            else if (value == typeof(Int32))
                result = Int32Handler;
            else if (value == typeof(Int64))
                result = Int64Handler;
            else if (value == typeof(string))
                result = StringHandler;
            else if (value == typeof(TimeSpan))
                result = TimeSpanHandler;
            else if (value == typeof(UInt16))
                result = UnsignedInt16Handler;
            else if (value == typeof(UInt32))
                result = UnsignedInt32Handler;
            else if (value == typeof(UInt64))
                result = UnsignedInt64Handler;
            else if (value.IsEnum)
                result =
                    value.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0
                        ? GetFlagsEnumHandler(value)
                        : GetEnumHandler(value);
            else if (value.IsNullable())
                result = GetNullableHandler(value.GetNullableBaseType());
            else
            {
                Type closestMatch;
                // The match found is not passed on: GetOtherSupportedTypeHandler receives the
                // requested type itself.
                if (value.TryGetClosestMatch(OtherSupportedTypes, out closestMatch))
                    result = GetOtherSupportedTypeHandler(value);
                else
                {
                    // Only here does the lookup fail; result is set to default(T) so the out
                    // parameter is still assigned.
                    result = default(T);
                    success = false;
                }
            }

            return success;
        }

        #endregion Methods
    }

    /// <summary>
    /// Adds a concurrent dictionary in front of the base lookup, so a type that resolved once is
    /// answered from the dictionary afterwards.
    /// </summary>
    public abstract class CachedTypeHandlerSelector<T>
        : TypeHandlerSelector<T>
    {
        /// <summary>
        /// One cache per selector instance, so selectors returning different handlers do not
        /// share entries.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Type, T> _CachedTypeHandlers = new System.Collections.Concurrent.ConcurrentDictionary<Type, T>();

        /// <summary>
        /// Failures are not cached, so an unsupported type re-runs the whole base chain on every
        /// call; two threads missing on the same type may both run it, and the indexer keeps the
        /// later result.
        /// </summary>
        public override bool TryGetHandler(Type value, out T result)
        {
            var success = true;
            // A null type makes the dictionary lookup throw ArgumentNullException before the base
            // null check is reached.
            if (!_CachedTypeHandlers.TryGetValue(value, out result))
            {
                if (base.TryGetHandler(value, out result))
                    _CachedTypeHandlers[value] = result;
                else
                    success = false;
            }
            return success;
        }

        /// <summary>
        /// Pre-seeds or overrides this selector's cache; the entry then wins over the base lookup
        /// for this selector.
        /// </summary>
        protected void Add(Type key, T value)
        {
            _CachedTypeHandlers[key] = value;
        }
    }
}
