/*
 * Delegates for validation checks that take either an untyped argument array or one to four typed
 * values, each returning a sequence of message strings.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    /// <summary>
    /// All arguments arrive in one object array, so the target must check the count and types
    /// itself.
    /// </summary>
    public delegate IEnumerable<string> DynamicValidation(object[] args);

    public delegate IEnumerable<string> DynamicValidation<in T>(T value);

    public delegate IEnumerable<string> DynamicValidation<in T1, in T2>(T1 value1, T2 value2);

    public delegate IEnumerable<string> DynamicValidation<in T1, in T2, in T3>(T1 value1, T2 value2, T3 value3);

    public delegate IEnumerable<string> DynamicValidation<in T1, in T2, in T3, in T4>(T1 value1, T2 value2, T3 value3, T4 value4);
}
