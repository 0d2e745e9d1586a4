namespace System.Native
{
    /// <summary>
    /// A device address with the class of device it reported (24 bits: service, major and minor
    /// class), as a device search lists it.
    /// </summary>
    public struct BT_ADDR_COD
    {
        public BT_ADDR Address;
        public uint COD;
    }
}
