/*
 * Describes an enum-keyed part with a format string and value.
 */
using System;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    public interface IManyToOnePart<out TEnum>
        where TEnum : struct, IComparable
    {
        string Format { get; }
        TEnum Part { get; }
        string Value { get; }
    }

    public interface IManyToOnePart<out TEnum, out TValue> : IManyToOnePart<TEnum>
        where TEnum : struct, IComparable
    {
        /// <summary>
        /// Shadows the string Value; the base interface still exposes it.
        /// </summary>
        new TValue Value { get; }
    }
}
