/*
 * Comparison operators for a version check, stored in a byte; AND and OR apply to suite-name
 * tests.
 */
namespace System.Native
{
    public enum VER_CONDITION : byte
    {
        EQUAL = 1,
        GREATER = 2,
        GREATER_EQUAL = 3,
        LESS = 4,
        LESS_EQUAL = 5,
        AND = 6,
        OR = 7
    }
}
