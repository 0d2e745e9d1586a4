/*
 * Declares a marker attribute for methods, at most one per method and not inherited.
 */
using System;

namespace System.Runtime.ExceptionServices
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class HandleProcessCorruptedStateExceptionsAttribute : Attribute
    {
    }
}
