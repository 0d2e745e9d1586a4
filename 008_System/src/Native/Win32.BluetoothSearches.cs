/*
 * Finds Bluetooth devices and their services through Winsock name-service lookups in the Bluetooth
 * namespace. Each search builds a WSAQUERYSET whose Blob points to a marshaled inquiry or
 * restriction structure and opens a lookup with WSALookupServiceBegin. It then calls
 * WSALookupServiceNext on a fixed-size output buffer until that returns false, resetting the size
 * variable before each further call. Device inquiry yields address and class-of-device pairs that
 * BthEnumerateAddressesAndCODs can merge with known devices. The two SDP searches target either
 * one service UUID or every service on an address, and they differ in how each result blob is
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Bluetooth;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Enumerate "emerging devices".
        /// Instant: known devices.
        /// Delayed: emerging devices.
        /// </summary>
        /// <param name="inquiryLength">Inquiry length, in seconds.</param>
        public static IEnumerable<BT_ADDR_COD> BthEnumerateAddressesAndCODs(TimeSpan inquiryLength, bool known, bool unknown)
        {
            // With both flags set, inquiry results come first and Distinct keeps the first of any
            // entries BT_ADDR_CODComparer treats as equal, so an inquiry hit wins over a known
            // entry. The inquiry method fills a list before returning, so the search runs at call
            // time rather than on enumeration. With neither flag set, an empty array is returned
            // and nothing is searched.
            if (known)
            {
                return unknown
                    ? BthEnumerateUnknownAddressesAndCODs(inquiryLength).Concat(BthEnumerateKnownAddressesAndCODs()).Distinct(new BT_ADDR_CODComparer())
                    : BthEnumerateKnownAddressesAndCODs();
            }
            else if (unknown)
            {
                return BthEnumerateUnknownAddressesAndCODs(inquiryLength);
            }
            else
            {
                return new BT_ADDR_COD[0];
            }
        }

        internal static IEnumerable<BT_ADDR_COD> BthEnumerateUnknownAddressesAndCODs(TimeSpan inquiryLength)
        {
            var results = new List<BT_ADDR_COD>();

            // inquiry length in units of 1.28 seconds
            var blob = new BTHNS_INQUIRYBLOB(
                GAC,
                (byte)(inquiryLength.TotalSeconds / 1.28),
                MAX_KEY_LENGTH);

            // The byte cast truncates the length to whole 1.28-second units; for example, 10
            // seconds gives 7.8, stored as 7, which is about 8.96 seconds. The blob memory is held
            // by handle in the query set, so it stays in a using block that spans the whole
            // lookup.
            using (var blobSafe = BLOB.CreatePtr(blob))
            {
                var querySet = new WSAQUERYSET
                {
                    Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
                    NameSpace = NS.BTH,
                    Blob = blobSafe.DangerousGetHandle(),
                };

                // This 1024-byte buffer, built from the query set, is passed to
                // WSALookupServiceBegin and also receives each result.
                using (var bufferSafe = Alloc(querySet, 1024))
                {
                    // This size is passed by reference and may be changed by the call, so it is
                    // reset inside the loop before each following call.
                    var bufferSize = 1024;

                    using (var searchHandle = WSALookupServiceBegin(bufferSafe, LUP.CONTAINERS))
                    {
                        // Each result is read in three steps. The WSAQUERYSET is read from the
                        // buffer, its Blob gives a BthInquiryResult with the class of device, and
                        // its Buffer gives a CSADDR_INFO whose remote socket address holds the
                        // device address.
                        while (WSALookupServiceNext(searchHandle, LUP.RETURN_ADDR | LUP.RETURN_BLOB, ref bufferSize, bufferSafe))
                        {
                            var protocolInfo = MarshalSafe.ToStruct<WSAQUERYSET>(bufferSafe);

                            var resultBlob = MarshalIntPtr.ToStruct<BLOB>(protocolInfo.Blob);

                            var inquiryResult = MarshalIntPtr.ToStruct<BthInquiryResult>(resultBlob.BlobData);

                            var csAddrInfo = MarshalIntPtr.ToStruct<CSADDR_INFO>(protocolInfo.Buffer);

                            // socket address (BT_ADDR portion)
                            var socketAddress = csAddrInfo.RemoteAddr.SockAddr;

                            // MAC Address of the device.
                            results.Add(
                                new BT_ADDR_COD
                                {
                                    Address = socketAddress.Address,
                                    COD = inquiryResult.COD,
                                });

                            // ---------------------------------
                            // MUST reset buffer for re-receive.
                            // ---------------------------------

                            ZeroMemory(bufferSafe, 1024);

                            // serialize output protocol to buffer
                            MarshalSafe.StructToPtr(querySet, bufferSafe, false);

                            bufferSize = 1024;
                        }
                    }
                }
            }

            // The list is complete only once the lookup ends with no more results, and it is
            // returned after the handle and buffers are disposed.
            return results;
        }

        /// <summary>
        /// Runs an SDP service-search-attribute request for one service UUID on the given address
        /// and returns the raw bytes of the first result blob longer than 2 bytes. If no such blob
        /// arrives, results[0] throws ArgumentOutOfRangeException.
        /// </summary>
        public static byte[] BthEnumerateServiceRecordsRaw(ref BT_ADDR address, BluetoothService service)
        {
            var results = new List<byte[]>();

            bool isPublicAddress;
            // When the address is the primary local radio's own, the lookup uses LUP.RES_SERVICE.
            // If there is no radio, or reading it throws, the lookup uses LUP.NONE.
            try
            {
                var radio = BluetoothRadio.PrimaryRadio;
                isPublicAddress = radio != null && radio.LocalAddress.Equals(address);
            }
            catch
            {
                isPublicAddress = false;
            }

            // RFCOMM
            using (var bs = new Net.Sockets.Socket(BluetoothEndPoint.AddressFamilyBluetooth, Net.Sockets.SocketType.Stream, Net.Sockets.ProtocolType.Ggp))
            {
                // The restriction requests attributes 0x0000 through 0x0800 of services matching
                // the 128-bit UUID, and the RangeCount of 1 matches the single Range given.
                var blob = new BTHNS_RESTRICTIONBLOB
                {
                    Type = SDP_SERVICE.SEARCH_ATTRIBUTE_REQUEST,
                    ServiceHandle = 0,

                    Uuids1 = new SdpQueryUuid
                    {
                        Uuid128 = service.Uuid,
                        UuidType = UUID_TYPE.UUID128,
                    },

                    RangeCount = 1, // !
                    Range = new SdpAttributeRange
                    {
                        MinAttribute = 0x0000,
                        MaxAttribute = 0x0800,
                    },
                };

                using (var blobSafe = BLOB.CreatePtr(blob))
                using (var socketAddress = new SOCKET_ADDRESS(BluetoothEndPoint.AddressFamilyBluetooth, ref address))
                {
                    var csAddrInfo = new CSADDR_INFO
                    {
                        RemoteAddr = socketAddress,

                        SocketType = Net.Sockets.SocketType.Unknown,
                        Protocol = Net.Sockets.ProtocolType.Unknown,
                    };

                    // The query set holds only raw pointers to the address info, socket address
                    // and blob. Their using blocks therefore enclose the whole lookup.
                    using (var csAddrInfoSafe = Alloc(csAddrInfo))
                    {
                        var protocolInfo = new WSAQUERYSET
                        {
                            Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
                            NameSpace = NS.BTH,
                            NumberOfCsAddrs = 1,
                            Buffer = csAddrInfoSafe.DangerousGetHandle(),
                            Blob = blobSafe.DangerousGetHandle(),
                        };

                        var lookupFlags = isPublicAddress ? LUP.RES_SERVICE : LUP.NONE;

                        using (var hLookup = WSALookupServiceBegin(ref protocolInfo, lookupFlags))
                        {
                            var outputTemplate = new WSAQUERYSET
                            {
                                Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
                                NameSpace = NS.BTH,
                            };

                            // Results land in a 6000-byte buffer, and nBuffer is restored to 6000
                            // after each result because the call takes it by reference.
                            using (var bufferSafe = Alloc(outputTemplate, 6000))
                            {
                                var nBuffer = 6000;

                                while (WSALookupServiceNext(hLookup, LUP.NONE, ref nBuffer, bufferSafe))
                                {
                                    var resultInfo = MarshalSafe.ToStruct<WSAQUERYSET>(bufferSafe);

                                    // WSAQUERYSET.Blob
                                    if (resultInfo.Blob != IntPtr.Zero)
                                    {
                                        var resultBlob = MarshalIntPtr.ToStruct<BLOB>(resultInfo.Blob);

                                        var blobSize = resultBlob.Size;

                                        // Blobs of 2 bytes or fewer are skipped. Larger ones are
                                        // copied into managed arrays before the next call reuses
                                        // the buffer.
                                        if (blobSize > 2)
                                        {
                                            var blobData = new Byte[blobSize];

                                            Marshal.Copy(resultBlob.BlobData, blobData, 0, blobSize);

                                            results.Add(blobData);
                                        }
                                    }

                                    nBuffer = 6000;
                                }
                            }
                        }
                    }
                }
            }

            return results[0];
        }

        /// <summary>
        /// Uses the same SDP lookup as BthEnumerateServiceRecordsRaw but with no UUID restriction,
        /// turning each result blob longer than 2 bytes into a BluetoothService. With no results
        /// the returned array is empty.
        /// </summary>
        public static BluetoothService[] BthEnumerateServices(ref BT_ADDR address)
        {
            var results = new List<BluetoothService>();

            bool isPublicAddress;
            try
            {
                var radio = BluetoothRadio.PrimaryRadio;
                isPublicAddress = radio != null && radio.LocalAddress.Equals(address);
            }
            catch
            {
                isPublicAddress = false;
            }

            // RFCOMM
            using (var bs = new Net.Sockets.Socket(BluetoothEndPoint.AddressFamilyBluetooth, Net.Sockets.SocketType.Stream, Net.Sockets.ProtocolType.Ggp))
            {
                var blob = new BTHNS_RESTRICTIONBLOB
                {
                    Type = SDP_SERVICE.SEARCH_ATTRIBUTE_REQUEST,
                    ServiceHandle = 0,

                    RangeCount = 1, // !
                    Range = new SdpAttributeRange
                    {
                        MinAttribute = 0x0000,
                        MaxAttribute = 0x0800,
                    },
                };

                using (var blobSafe = BLOB.CreatePtr(blob))
                using (var socketAddress = new SOCKET_ADDRESS(BluetoothEndPoint.AddressFamilyBluetooth, ref address))
                {
                    var csAddrInfo = new CSADDR_INFO
                    {
                        RemoteAddr = socketAddress,

                        SocketType = Net.Sockets.SocketType.Unknown,
                        Protocol = Net.Sockets.ProtocolType.Unknown,
                    };

                    using (var csAddrInfoSafe = Alloc(csAddrInfo, 24))
                    {
                        var protocolInfo = new WSAQUERYSET
                        {
                            Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
                            NameSpace = NS.BTH,
                            NumberOfCsAddrs = 0,
                            Buffer = csAddrInfoSafe.DangerousGetHandle(),
                            Blob = blobSafe.DangerousGetHandle(),
                        };

                        var lookupFlags = isPublicAddress ? LUP.RES_SERVICE : LUP.NONE;

                        using (var hLookup = WSALookupServiceBegin(ref protocolInfo, lookupFlags))
                        {
                            var outputTemplate = new WSAQUERYSET
                            {
                                Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
                                NameSpace = NS.BTH,
                            };

                            using (var bufferSafe = Alloc(outputTemplate, 6000))
                            {
                                var nBuffer = 6000;

                                while (WSALookupServiceNext(hLookup, LUP.NONE, ref nBuffer, bufferSafe))
                                {
                                    var resultInfo = MarshalSafe.ToStruct<WSAQUERYSET>(bufferSafe);

                                    // WSAQUERYSET.Blob
                                    if (resultInfo.Blob != IntPtr.Zero)
                                    {
                                        var resultBlob = MarshalIntPtr.ToStruct<BLOB>(resultInfo.Blob);

                                        var blobSize = resultBlob.Size;

                                        if (blobSize > 2)
                                        {
                                            // The blob is read as a SOCKADDR_BTH and only its
                                            // ServiceClassId is kept, whereas the raw variant
                                            // keeps the bytes.
                                            var serviceAddress = MarshalIntPtr.ToStruct<SOCKADDR_BTH>(resultBlob.BlobData);

                                            results.Add(new BluetoothService(serviceAddress.ServiceClassId));
                                        }
                                    }

                                    nBuffer = 6000;
                                }
                            }
                        }
                    }
                }
            }

            return results.ToArray();
        }
    }
}
