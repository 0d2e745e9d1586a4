/*
 * Two native layouts: a 100-nanosecond reference time that reads as a long, and a counted Guid
 * array whose unmanaged buffer is copied into a managed array.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    public struct REFERENCE_TIME_100NS
    {
        private long _Value;

        public static implicit operator long(REFERENCE_TIME_100NS value)
        {
            return value._Value;
        }
    }

    public struct CAUUID
    {
        public int cElems;
        public IntPtr pElems;

        public Guid[] ToGuidArray()
        {
            var result = new Guid[cElems];
            for (var i = 0; i < cElems; i++)
            {
                // Guids sit back to back, so element i starts at pElems plus i times the marshaled
                // Guid size.
                var p = Win32.Add(pElems, (Marshal.SizeOf(typeof(System.Guid)) * i));
                result[i] = (Guid)Marshal.PtrToStructure(p, typeof(System.Guid));
            }
            return result;
        }
    }
}
