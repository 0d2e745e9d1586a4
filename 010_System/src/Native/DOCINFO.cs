/*
 * Print job description; Size must hold the struct's byte size, and the three strings marshal as
 * ANSI pointers, with a null string marshaling as a null pointer.
 */
using System.Native;
using System.Runtime.InteropServices;
namespace System.Native
{
    public struct DOCINFO
    {
        public int Size;
        [MarshalAs(UnmanagedType.LPStr)]
        public string DocName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Output;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Datatype;
        public int Type;
    }
}
