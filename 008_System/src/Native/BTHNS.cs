using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Native
{
    // The Winsock Bluetooth namespace (NS_BTH, ws2bth.h) that Win32.BluetoothSearches.cs searches with
    // WSALookupServiceBegin/Next, and the paired-device list its device search adds.
    public static partial class Win32
    {
        /// <summary>Responses asked of an inquiry (the registry key-name limit, 255).</summary>
        const int MAX_KEY_LENGTH = 255;

        const string BLUETOOTH_SETTINGS_PATH = @"Software\Microsoft\Bluetooth\Settings";
        const string BLUETOOTH_SETTINGS_LOCAL_NAME = "LocalName";

        /// <summary>
        /// The paired devices (authenticated or remembered) with their class of device, from the
        /// desktop stack's device list; no inquiry is made.
        /// </summary>
        internal static IEnumerable<BT_ADDR_COD> BthEnumerateKnownAddressesAndCODs()
        {
            var results = new List<BT_ADDR_COD>();
            foreach (var item in BthEnumerateAddresses(int.MaxValue, true, true, false, false))
            {
                var address = item;
                results.Add(new BT_ADDR_COD { Address = address, COD = GetBluetoothDeviceInfo(null, ref address).ClassofDevice });
            }
            return results;
        }

        /// <summary>
        /// Moved here from Win32.Misc.cs. Only the address is compared, so entries that differ only in class of device count as
        /// duplicates.
        /// </summary>
        private class BT_ADDR_CODComparer : IEqualityComparer<BT_ADDR_COD>
        {
            public bool Equals(BT_ADDR_COD x, BT_ADDR_COD y)
            {
                return x.Address.ToInt64() == y.Address.ToInt64();
            }

            public int GetHashCode(BT_ADDR_COD obj)
            {
                return obj.Address.ToInt64().GetHashCode();
            }
        }
    }

    /// <summary>ws2bth.h BTHNS_INQUIRYBLOB: the inquiry access code, its length in units of 1.28 s and the most responses.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct BTHNS_INQUIRYBLOB
    {
        public uint LAP;
        public byte Length;
        public byte NumResponses;

        public BTHNS_INQUIRYBLOB(uint lap, byte length, byte numResponses)
        {
            LAP = lap;
            Length = length;
            NumResponses = numResponses;
        }
    }

    /// <summary>An inquiry's answer for one device, as the lookup's blob returns it.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BthInquiryResult
    {
        public BT_ADDR Address;
        public uint COD;
        public ushort ClockOffset;
        public byte PageScanMode;
        public byte PageScanPeriodMode;
        public byte PageScanRepetitionMode;
    }

    /// <summary>ws2bth.h SDP request kinds.</summary>
    internal enum SDP_SERVICE : uint
    {
        SEARCH_REQUEST = 1,
        ATTRIBUTE_REQUEST = 2,
        SEARCH_ATTRIBUTE_REQUEST = 3,
    }

    /// <summary>bthsdpdef.h SdpQueryUuid.uuidType.</summary>
    internal enum UUID_TYPE : ushort
    {
        UUID128 = 0x0430,
    }

    /// <summary>bthsdpdef.h SdpQueryUuid: a 128-bit UUID (the 16- and 32-bit forms share its bytes) and its type.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SdpQueryUuid
    {
        public Guid Uuid128;
        public UUID_TYPE UuidType;
    }

    /// <summary>bthsdpdef.h SdpAttributeRange.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SdpAttributeRange
    {
        public ushort MinAttribute;
        public ushort MaxAttribute;
    }

    /// <summary>ws2bth.h BTHNS_RESTRICTIONBLOB: an SDP query of up to 12 UUIDs over one attribute range.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct BTHNS_RESTRICTIONBLOB
    {
        public SDP_SERVICE Type;
        public uint ServiceHandle;
        public SdpQueryUuid Uuids1, Uuids2, Uuids3, Uuids4, Uuids5, Uuids6, Uuids7, Uuids8, Uuids9, Uuids10, Uuids11, Uuids12;
        public uint RangeCount;
        public SdpAttributeRange Range;
    }

    /// <summary>ws2bth.h SOCKADDR_BTH (packed, 30 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SOCKADDR_BTH
    {
        public ushort AddressFamily;
        public long Address;
        public Guid ServiceClassId;
        public uint Port;
    }
}
