namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    using System.Native.DeviceManagement.Usb;
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack=1 keeps the fields byte-aligned so HubCharacteristics starts at offset 3 with no
    /// padding, matching the wire layout. Field order and sizes must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct USB_HUB_DESCRIPTOR
    {
        /// <summary>
        /// The size, in bytes, of the USB hub descriptor.
        /// </summary>
        public byte DescriptorLength;

        /// <summary>
        /// The USB hub descriptor type
        /// </summary>
        public USB_DESCRIPTOR_TYPE DescriptorType;

        /// <summary>
        /// the number of USB ports on the hub.
        /// </summary>
        public byte NumberOfPorts;

        /// <summary>
        /// Hub characteristics
        /// </summary>
        public UInt16 HubCharacteristics;

        /// <summary>
        ///  the length of time, in 2-ms intervals, from the time
        /// the bPwrOn2PwrGood field is set be the operating system to the time that
        /// the hub can supply nominal current from a port that receives a successful
        /// port reset.
        /// </summary>
        public byte PowerOnToPowerGood;

        /// <summary>
        /// The maximum current in mA a hub requires from the upstream hub or port.
        /// </summary>
        public byte HubControlCurrent;


        #region RemoveAndPowerMask make an array to access this struct's variables

        /// <summary>
        /// Sixty-four separate byte fields make an inline fixed-size block without unsafe code. A
        /// managed array field would marshal as a reference rather than inline bytes. The struct
        /// size is therefore 7 header bytes plus 64, giving 71 bytes.
        /// </summary>
        byte RemoveAndPowerMask01;
        byte RemoveAndPowerMask02;
        byte RemoveAndPowerMask03;
        byte RemoveAndPowerMask04;
        byte RemoveAndPowerMask05;
        byte RemoveAndPowerMask06;
        byte RemoveAndPowerMask07;
        byte RemoveAndPowerMask08;
        byte RemoveAndPowerMask09;
        byte RemoveAndPowerMask10;
        byte RemoveAndPowerMask11;
        byte RemoveAndPowerMask12;
        byte RemoveAndPowerMask13;
        byte RemoveAndPowerMask14;
        byte RemoveAndPowerMask15;
        byte RemoveAndPowerMask16;
        byte RemoveAndPowerMask17;
        byte RemoveAndPowerMask18;
        byte RemoveAndPowerMask19;
        byte RemoveAndPowerMask20;
        byte RemoveAndPowerMask21;
        byte RemoveAndPowerMask22;
        byte RemoveAndPowerMask23;
        byte RemoveAndPowerMask24;
        byte RemoveAndPowerMask25;
        byte RemoveAndPowerMask26;
        byte RemoveAndPowerMask27;
        byte RemoveAndPowerMask28;
        byte RemoveAndPowerMask29;
        byte RemoveAndPowerMask30;
        byte RemoveAndPowerMask31;
        byte RemoveAndPowerMask32;
        byte RemoveAndPowerMask33;
        byte RemoveAndPowerMask34;
        byte RemoveAndPowerMask35;
        byte RemoveAndPowerMask36;
        byte RemoveAndPowerMask37;
        byte RemoveAndPowerMask38;
        byte RemoveAndPowerMask39;
        byte RemoveAndPowerMask40;
        byte RemoveAndPowerMask41;
        byte RemoveAndPowerMask42;
        byte RemoveAndPowerMask43;
        byte RemoveAndPowerMask44;
        byte RemoveAndPowerMask45;
        byte RemoveAndPowerMask46;
        byte RemoveAndPowerMask47;
        byte RemoveAndPowerMask48;
        byte RemoveAndPowerMask49;
        byte RemoveAndPowerMask50;
        byte RemoveAndPowerMask51;
        byte RemoveAndPowerMask52;
        byte RemoveAndPowerMask53;
        byte RemoveAndPowerMask54;
        byte RemoveAndPowerMask55;
        byte RemoveAndPowerMask56;
        byte RemoveAndPowerMask57;
        byte RemoveAndPowerMask58;
        byte RemoveAndPowerMask59;
        byte RemoveAndPowerMask60;
        byte RemoveAndPowerMask61;
        byte RemoveAndPowerMask62;
        byte RemoveAndPowerMask63;
        byte RemoveAndPowerMask64;

        /// <summary>
        /// The nth bit of this array indicates if the device connected to the hub's
        /// port n is removable (bit == 0) or not (bit == 1); a USB hub requires 8
        /// bits or 1 byte for this info on 7 ports. ports are numbered from
        /// left to right.
        /// </summary>
        public byte[] RemoveAndPowerMask
        {
            // Each read builds a new 64-byte copy, so writes to the returned array never reach the
            // struct. Only the first bytes that the hub fills are meaningful. For example, with
            // NumberOfPorts 7, one bit per port plus bit 0 fits in the first byte.
            get
            {
                return new byte[]
                {
                    RemoveAndPowerMask01, RemoveAndPowerMask02, RemoveAndPowerMask03, RemoveAndPowerMask04,
                    RemoveAndPowerMask05, RemoveAndPowerMask06, RemoveAndPowerMask07, RemoveAndPowerMask08, 
                    RemoveAndPowerMask09, RemoveAndPowerMask10, RemoveAndPowerMask11, RemoveAndPowerMask12, 
                    RemoveAndPowerMask13, RemoveAndPowerMask14, RemoveAndPowerMask15, RemoveAndPowerMask16, 
                    RemoveAndPowerMask17, RemoveAndPowerMask18, RemoveAndPowerMask19, RemoveAndPowerMask20, 
                    RemoveAndPowerMask21, RemoveAndPowerMask22, RemoveAndPowerMask23, RemoveAndPowerMask24, 
                    RemoveAndPowerMask25, RemoveAndPowerMask26, RemoveAndPowerMask27, RemoveAndPowerMask28, 
                    RemoveAndPowerMask29, RemoveAndPowerMask30, RemoveAndPowerMask31, RemoveAndPowerMask32, 
                    RemoveAndPowerMask33, RemoveAndPowerMask34, RemoveAndPowerMask35, RemoveAndPowerMask36, 
                    RemoveAndPowerMask37, RemoveAndPowerMask38, RemoveAndPowerMask39, RemoveAndPowerMask40, 
                    RemoveAndPowerMask41, RemoveAndPowerMask42, RemoveAndPowerMask43, RemoveAndPowerMask44, 
                    RemoveAndPowerMask45, RemoveAndPowerMask46, RemoveAndPowerMask47, RemoveAndPowerMask48, 
                    RemoveAndPowerMask49, RemoveAndPowerMask50, RemoveAndPowerMask51, RemoveAndPowerMask52, 
                    RemoveAndPowerMask53, RemoveAndPowerMask54, RemoveAndPowerMask55, RemoveAndPowerMask56, 
                    RemoveAndPowerMask57, RemoveAndPowerMask58, RemoveAndPowerMask59, RemoveAndPowerMask60, 
                    RemoveAndPowerMask61, RemoveAndPowerMask62, RemoveAndPowerMask63, RemoveAndPowerMask64
                };
            }
        }        
        #endregion
    }
}
