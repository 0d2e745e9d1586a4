/*
 * Sequential-layout mixer line controls structure; ControlType reads and writes the same field as
 * ControlID, reinterpreting its bits as unsigned.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct MIXERLINECONTROLS
    {
        public int Struct;
        public int LineID;

        public int ControlID;
        public uint ControlType { get { return (uint)ControlID; } set { ControlID = (int)value; } }
        public int Controls;

        public int MixerControlSize;
        public IntPtr MixerControls;
    }
}
