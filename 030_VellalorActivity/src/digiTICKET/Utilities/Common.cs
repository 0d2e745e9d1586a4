/*
 * Declares delegate shapes for Try-style calls with zero to three inputs: TryDelegate returns
 * success and an Exception, TryGetValueDelegate yields a value, and TryGetValueOrErrorDelegate
 * yields both. Input types are contravariant, while TValue stays invariant because out parameters
 * cannot carry variance.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Utilities
{
    /// <summary>
    /// With TIn1 contravariant, a TryDelegate&lt;object&gt; instance can be assigned to a
    /// TryDelegate&lt;string&gt; variable, since any string is an object.
    /// </summary>
    public delegate bool TryDelegate<in TIn1>(TIn1 value, out Exception error);

    public delegate bool TryDelegate<in TIn1, in TIn2>(TIn1 value1, TIn2 value2,
                                                       out Exception error);

    public delegate bool TryDelegate<in TIn1, in TIn2, in TIn3>(TIn1 value1, TIn2 value2,
                                                                TIn3 value3, out Exception error);

    /// <summary>
    /// The zero-input form takes no key and only hands back the value through its out parameter.
    /// </summary>
    public delegate bool TryGetValueDelegate<TValue>(out TValue value);

    public delegate bool TryGetValueDelegate<in TKey, TValue>(TKey key, out TValue value);

    public delegate bool TryGetValueDelegate<in TKey1, in TKey2, TValue>(TKey1 key, TKey2 key2,
                                                                         out TValue value);

    public delegate bool TryGetValueDelegate<in TKey1, in TKey2, in TKey3, TValue>(TKey1 key, TKey2 key2,
                                                                                   TKey3 key3, out TValue value);

    /// <summary>
    /// Here the error out parameter comes before the value, so callers pass the Exception slot
    /// first and the value slot last.
    /// </summary>
    public delegate bool TryGetValueOrErrorDelegate<TValue>(out Exception error, out TValue value);

    public delegate bool TryGetValueOrErrorDelegate<in TKey, TValue>(TKey key, out Exception error, out TValue value);

    public delegate bool TryGetValueOrErrorDelegate<in TKey1, in TKey2, TValue>(TKey1 key, TKey2 key2,
                                                                                out Exception error, out TValue value);

    public delegate bool TryGetValueOrErrorDelegate<in TKey1, in TKey2, in TKey3, TValue>(TKey1 key, TKey2 key2,
                                                                                          TKey3 key3, out Exception error,
                                                                                          out TValue value);
}
