/*
 * Copies a native counted GUID array, an element count plus a pointer to contiguous Guid
 * structures, into a new managed Guid array one element at a time.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    public struct DsCAUUID
    {
        public int cElems;
        public IntPtr pElems;

        public Guid[] ToGuidArray()
        {
            Guid[] guids = new Guid[cElems];
            int guidSize = Marshal.SizeOf(typeof(Guid));

            for (int i = 0; i < cElems; i++)
            {
                IntPtr element = new IntPtr(pElems.ToInt64() + guidSize * i);
                guids[i] = (Guid)Marshal.PtrToStructure(element, typeof(Guid));
            }

            return guids;
        }
    }
}
