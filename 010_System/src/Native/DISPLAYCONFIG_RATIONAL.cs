/*
 * A rate given as Numerator / Denominator, for example 60000 / 1001 ≈ 59.94; a zero Denominator
 * gives no value.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    public struct DISPLAYCONFIG_RATIONAL
    {
        public uint Numerator;
        public uint Denominator;
    }
}
