/*
 * Mirrors the byte layout of a USB hub descriptor for interop marshaling. Sequential layout with
 * Pack = 1 places each field directly after the previous one with no padding. The 64 mask bytes
 * are declared as separate private fields so they stay inline in the struct. The
 * RemoveAndPowerMask property gathers them into an array when it is read.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb.Headers
{
    /// <summary>
    /// Pack = 1 removes the alignment gap that would otherwise precede the 16-bit
    /// HubCharacteristics. Reordering or retyping any field shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct USB_HUB_DESCRIPTOR
    {

        public Byte DescriptorLength;

        /// <summary>
        /// This field occupies as many bytes as the underlying type of USB_DESCRIPTOR_TYPE.
        /// </summary>
        public USB_DESCRIPTOR_TYPE DescriptorType;

        public Byte NumberOfPorts;

        public UInt16 HubCharacteristics;

        public Byte PowerOnToPowerGood;

        public Byte HubControlCurrent;

        /// <summary>
        /// Builds a new 64-byte array on every read, in field order 01 through 64. Changing the
        /// returned array does not change the struct.
        /// </summary>
        public Byte[] RemoveAndPowerMask
        {
            get
            {
                return new Byte[] {
                    RemoveAndPowerMask01, RemoveAndPowerMask02, RemoveAndPowerMask03, RemoveAndPowerMask04, RemoveAndPowerMask05, RemoveAndPowerMask06, RemoveAndPowerMask07, RemoveAndPowerMask08, RemoveAndPowerMask09, RemoveAndPowerMask10, 
                    RemoveAndPowerMask11, RemoveAndPowerMask12, RemoveAndPowerMask13, RemoveAndPowerMask14, RemoveAndPowerMask15, RemoveAndPowerMask16, RemoveAndPowerMask17, RemoveAndPowerMask18, RemoveAndPowerMask19, RemoveAndPowerMask20,
                    RemoveAndPowerMask21, RemoveAndPowerMask22, RemoveAndPowerMask23, RemoveAndPowerMask24, RemoveAndPowerMask25, RemoveAndPowerMask26, RemoveAndPowerMask27, RemoveAndPowerMask28, RemoveAndPowerMask29, RemoveAndPowerMask30,
                    RemoveAndPowerMask31, RemoveAndPowerMask32, RemoveAndPowerMask33, RemoveAndPowerMask34, RemoveAndPowerMask35, RemoveAndPowerMask36, RemoveAndPowerMask37, RemoveAndPowerMask38, RemoveAndPowerMask39, RemoveAndPowerMask40,
                    RemoveAndPowerMask41, RemoveAndPowerMask42, RemoveAndPowerMask43, RemoveAndPowerMask44, RemoveAndPowerMask45, RemoveAndPowerMask46, RemoveAndPowerMask47, RemoveAndPowerMask48, RemoveAndPowerMask49, RemoveAndPowerMask50,
                    RemoveAndPowerMask51, RemoveAndPowerMask52, RemoveAndPowerMask53, RemoveAndPowerMask54, RemoveAndPowerMask55, RemoveAndPowerMask56, RemoveAndPowerMask57, RemoveAndPowerMask58, RemoveAndPowerMask59, RemoveAndPowerMask60,
                    RemoveAndPowerMask61, RemoveAndPowerMask62, RemoveAndPowerMask63, RemoveAndPowerMask64
                };
            }
        }

        /// <summary>
        /// These fields are laid out in this order in native memory, and the RemoveAndPowerMask
        /// property is the only code that reads them. Keep them consecutive and numbered in order.
        /// </summary>
        private Byte RemoveAndPowerMask01;
        private Byte RemoveAndPowerMask02;
        private Byte RemoveAndPowerMask03;
        private Byte RemoveAndPowerMask04;
        private Byte RemoveAndPowerMask05;
        private Byte RemoveAndPowerMask06;
        private Byte RemoveAndPowerMask07;
        private Byte RemoveAndPowerMask08;
        private Byte RemoveAndPowerMask09;
        private Byte RemoveAndPowerMask10;
        private Byte RemoveAndPowerMask11;
        private Byte RemoveAndPowerMask12;
        private Byte RemoveAndPowerMask13;
        private Byte RemoveAndPowerMask14;
        private Byte RemoveAndPowerMask15;
        private Byte RemoveAndPowerMask16;
        private Byte RemoveAndPowerMask17;
        private Byte RemoveAndPowerMask18;
        private Byte RemoveAndPowerMask19;
        private Byte RemoveAndPowerMask20;
        private Byte RemoveAndPowerMask21;
        private Byte RemoveAndPowerMask22;
        private Byte RemoveAndPowerMask23;
        private Byte RemoveAndPowerMask24;
        private Byte RemoveAndPowerMask25;
        private Byte RemoveAndPowerMask26;
        private Byte RemoveAndPowerMask27;
        private Byte RemoveAndPowerMask28;
        private Byte RemoveAndPowerMask29;
        private Byte RemoveAndPowerMask30;
        private Byte RemoveAndPowerMask31;
        private Byte RemoveAndPowerMask32;
        private Byte RemoveAndPowerMask33;
        private Byte RemoveAndPowerMask34;
        private Byte RemoveAndPowerMask35;
        private Byte RemoveAndPowerMask36;
        private Byte RemoveAndPowerMask37;
        private Byte RemoveAndPowerMask38;
        private Byte RemoveAndPowerMask39;
        private Byte RemoveAndPowerMask40;
        private Byte RemoveAndPowerMask41;
        private Byte RemoveAndPowerMask42;
        private Byte RemoveAndPowerMask43;
        private Byte RemoveAndPowerMask44;
        private Byte RemoveAndPowerMask45;
        private Byte RemoveAndPowerMask46;
        private Byte RemoveAndPowerMask47;
        private Byte RemoveAndPowerMask48;
        private Byte RemoveAndPowerMask49;
        private Byte RemoveAndPowerMask50;
        private Byte RemoveAndPowerMask51;
        private Byte RemoveAndPowerMask52;
        private Byte RemoveAndPowerMask53;
        private Byte RemoveAndPowerMask54;
        private Byte RemoveAndPowerMask55;
        private Byte RemoveAndPowerMask56;
        private Byte RemoveAndPowerMask57;
        private Byte RemoveAndPowerMask58;
        private Byte RemoveAndPowerMask59;
        private Byte RemoveAndPowerMask60;
        private Byte RemoveAndPowerMask61;
        private Byte RemoveAndPowerMask62;
        private Byte RemoveAndPowerMask63;
        private Byte RemoveAndPowerMask64;
    }
}
