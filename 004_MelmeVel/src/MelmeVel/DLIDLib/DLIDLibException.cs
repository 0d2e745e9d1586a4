/*
 * Declares the library's base exception and a format-error subtype, both constructible only inside
 * the assembly; the subtype's message defaults to null.
 */
using System;

namespace MelmeVel.DLIDLib
{
    public class DLIDLibException : Exception
    {
        internal DLIDLibException(string o) : base(o)
        {
        }

        internal DLIDLibException(string o, Exception x) : base(o, x)
        {
        }
    }

    public class InvalidFormatException : DLIDLibException
    {
        internal InvalidFormatException(string o = null) : base(o)
        {
        }
    }

}
