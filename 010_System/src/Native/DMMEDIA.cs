/*
 * Print media kind, numbered from 1: standard, transparency or glossy.
 */
using System.Native;
namespace System.Native
{
    public enum DMMEDIA : uint
    {
        STANDARD = 1U,
        TRANSPARENCY = 2U,
        GLOSSY = 3U
    }
}
