using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// A service's identity is its Uuid alone. Equals and GetHashCode use only Uuid, and Name and
    /// ShortId are both computed from it. The class is not sealed, so an instance of a derived type
    /// compares equal to a base instance that has the same Uuid.
    /// </summary>
    public class BluetoothService : IEquatable<BluetoothService>
    {
        /// <summary>
        /// GetName reads ShortId, so computing Name also computes the short id.
        /// </summary>
        private OnDemand<string> _Name;
        /// <summary>
        /// A null value is a valid outcome here, meaning no short id can be recovered from the
        /// Uuid.
        /// </summary>
        private OnDemand<ushort?> _ShortId;

        /// <summary>
        /// Gets the UUID of the service.
        /// </summary>
        public Guid Uuid { get; private set; }

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        public string Name { get { return _Name.Value; } }

        /// <summary>
        /// Gets the short identifier of the service, if it can be determined. For non-standard
        /// services, or services where a short id cannot be determined, this property returns
        /// <c>null</c>.
        /// </summary>
        /// <seealso cref="Uuid"/>
        /// <seealso cref="BluetoothService.ToByteArray"/>
        public ushort? ShortId { get { return _ShortId.Value; } }

        /// <summary>
        /// Accepts any Guid, standard or not. A UUID outside the base pattern is kept as is and
        /// ends up with a null ShortId and a null Name.
        /// </summary>
        internal BluetoothService(Guid id)
        {
            // Uuid is assigned only here. Equals and GetHashCode both depend on it, so it must
            // stay fixed after construction, or an instance stored in a hash-based collection
            // could no longer be found.
            Uuid = id;
            // The method groups are handed over, not called, and the constructor itself calls
            // neither GetName nor GetShortId. This matters because GetShortId builds a temporary
            // service through this constructor. If the constructor called GetShortId, each call
            // would construct another service and recurse without end.
            _Name = new OnDemand<string>(GetName);
            _ShortId = new OnDemand<ushort?>(GetShortId);
        }

        /// <summary>
        /// The short code fills the whole first 32-bit field of the UUID, and the remaining fields
        /// are the fixed base pattern. So 0x1101 gives 00001101-0000-1000-8000-00805F9B34FB. Any
        /// Int32 is accepted, including negative values and values above 0xFFFF. Such a service
        /// still has a Uuid, but its ShortId is null: -1 gives first field FFFFFFFF, the low 16
        /// bits read back as 0xFFFF, and 0x0000FFFF does not match. Every predefined service
        /// property calls this constructor on each read and returns a new instance, so two reads of
        /// SerialPort are different objects. Compare services with Equals, since this class defines
        /// no == operator and == therefore compares references.
        /// </summary>
        internal BluetoothService(Int32 shortId)
            : this(new Guid(shortId, 0, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB))
        {
        }

        #region Predefined services
        /// <summary>
        /// Well known service identifier for Bluetooth.
        /// </summary>
        public static BluetoothService BluetoothBase { get { return new BluetoothService((Int32)0x00000000); } }

        /// <summary>
        /// Well known service identifier for the Service Discovery Protocol (SDP).
        /// </summary>
        public static BluetoothService SdpProtocol { get { return new BluetoothService((Int32)0x00000001); } }

        /// <summary>
        /// Well known service identifier for the UDP protocol.
        /// </summary>
        public static BluetoothService UdpProtocol { get { return new BluetoothService((Int32)0x00000002); } }

        /// <summary>
        /// Well known service identifier for the RFComm protocol.
        /// </summary>
        public static BluetoothService RFCommProtocol { get { return new BluetoothService((Int32)0x00000003); } }

        /// <summary>
        /// Well known service identifier for the TCP protocol.
        /// </summary>
        public static BluetoothService TcpProtocol { get { return new BluetoothService((Int32)0x00000004); } }

        /// <summary>
        /// Well known service identifier for TCS binary service.
        /// </summary>
        public static BluetoothService TcsBinProtocol { get { return new BluetoothService((Int32)0x00000005); } }

        /// <summary>
        /// Well known service identifier for TCS AT service.
        /// </summary>
        public static BluetoothService TcsAtProtocol { get { return new BluetoothService((Int32)0x00000006); } }

        /// <summary>
        /// Well known service identifier for ATT service.
        /// </summary>
        public static BluetoothService AttProtocol { get { return new BluetoothService((Int32)0x00000007); } }

        /// <summary>
        /// Well known service identifier for OBEX service.
        /// </summary>
        public static BluetoothService ObexProtocol { get { return new BluetoothService((Int32)0x00000008); } }

        /// <summary>
        /// Well known service identifier for the IP protocol.
        /// </summary>
        public static BluetoothService IPProtocol { get { return new BluetoothService((Int32)0x00000009); } }

        /// <summary>
        /// Well known service identifier for the FTP protocol.
        /// </summary>
        public static BluetoothService FtpProtocol { get { return new BluetoothService((Int32)0x0000000A); } }

        /// <summary>
        /// Well known service identifier for the HTTP protocol.
        /// </summary>
        public static BluetoothService HttpProtocol { get { return new BluetoothService((Int32)0x0000000C); } }

        /// <summary>
        /// Well known service identifier for the WSP protocol.
        /// </summary>
        public static BluetoothService WspProtocol { get { return new BluetoothService((Int32)0x0000000E); } }

        /// <summary>
        /// Well known service identifier for the BNEP protocol.
        /// </summary>
        public static BluetoothService BnepProtocol { get { return new BluetoothService((Int32)0x0000000F); } }

        /// <summary>
        /// Well known service identifier for the UPNP protocol.
        /// </summary>
        public static BluetoothService UpnpProtocol { get { return new BluetoothService((Int32)0x00000010); } }

        /// <summary>
        /// Well known service identifier for the HIDP protocol.
        /// </summary>
        public static BluetoothService HidpProtocol { get { return new BluetoothService((Int32)0x00000011); } }

        /// <summary>
        /// Well known service identifier for the Hardcopy protocol.
        /// </summary>
        public static BluetoothService HardcopyControlChannelProtocol { get { return new BluetoothService((Int32)0x00000012); } }

        /// <summary>
        /// Well known service identifier for the HardCopy data channel protocol.
        /// </summary>
        public static BluetoothService HardcopyDataChannelProtocol { get { return new BluetoothService((Int32)0x00000014); } }

        /// <summary>
        /// Well known service identifier for the HardCopy notification protocol.
        /// </summary>
        public static BluetoothService HardcopyNotificationProtocol { get { return new BluetoothService((Int32)0x00000016); } }

        /// <summary>
        /// Well known service identifier for the AVCTP protocol.
        /// </summary>
        public static BluetoothService AvctpProtocol { get { return new BluetoothService((Int32)0x00000017); } }

        /// <summary>
        /// Well known service identifier for the AVDTP protocol.
        /// </summary>
        public static BluetoothService AvdtpProtocol { get { return new BluetoothService((Int32)0x00000019); } }

        /// <summary>
        /// Well known service identifier for the CMTP protocol.
        /// </summary>
        public static BluetoothService CmtpProtocol { get { return new BluetoothService((Int32)0x0000001B); } }

        /// <summary>
        /// Well known service identifier for the UDI C Plane protocol.
        /// </summary>
        public static BluetoothService UdiCPlaneProtocol { get { return new BluetoothService((Int32)0x0000001D); } }

        /// <summary>
        /// Well known service identifier for the MCAP control channel protocol.
        /// </summary>
        public static BluetoothService McapControlChannelProtocol { get { return new BluetoothService((Int32)0x0000001E); } }

        /// <summary>
        /// Well known service identifier for the MCAP data channel protocol.
        /// </summary>
        public static BluetoothService McapDataChannelProtocol { get { return new BluetoothService((Int32)0x0000001F); } }

        /// <summary>
        /// Well known service identifier for the L2CAP protocol.
        /// </summary>
        public static BluetoothService L2CapProtocol { get { return new BluetoothService((Int32)0x000000100); } }

        /// <summary>
        /// Well known service identifier for the Service Discovery server.
        /// </summary>
        public static BluetoothService ServiceDiscoveryServer { get { return new BluetoothService((Int32)0x00001000); } }

        /// <summary>
        /// Well known service identifier for the Browse group descriptor.
        /// </summary>
        public static BluetoothService BrowseGroupDescriptor { get { return new BluetoothService((Int32)0x00001001); } }

        /// <summary>
        /// Well known service identifier for the Public Browse group.
        /// </summary>
        public static BluetoothService PublicBrowseGroup { get { return new BluetoothService((Int32)0x00001002); } }

        /// <summary>
        /// Well known service identifier for SerialPort.
        /// </summary>
        public static BluetoothService SerialPort { get { return new BluetoothService((Int32)0x00001101); } }

        /// <summary>
        /// Well known service identifier for LanAccessUsingPpp.
        /// </summary>
        public static BluetoothService LanAccessUsingPpp { get { return new BluetoothService((Int32)0x00001102); } }

        /// <summary>
        /// Well known service identifier for DialupNetworking.
        /// </summary>
        public static BluetoothService DialupNetworking { get { return new BluetoothService((Int32)0x00001103); } }

        /// <summary>
        /// Well known service identifier for IrMCSync.
        /// </summary>
        public static BluetoothService IrMCSync { get { return new BluetoothService((Int32)0x00001104); } }

        /// <summary>
        /// Well known service identifier for OBEXObjectPush.
        /// </summary>
        public static BluetoothService ObexObjectPush { get { return new BluetoothService((Int32)0x00001105); } }

        /// <summary>
        /// Well known service identifier for OBEXFileTransfer.
        /// </summary>
        public static BluetoothService ObexFileTransfer { get { return new BluetoothService((Int32)0x00001106); } }

        /// <summary>
        /// Well known service identifier for IrMCSyncCommand.
        /// </summary>
        public static BluetoothService IrMCSyncCommand { get { return new BluetoothService((Int32)0x00001107); } }

        /// <summary>
        /// Well known service identifier for Headset.
        /// </summary>
        public static BluetoothService Headset { get { return new BluetoothService((Int32)0x00001108); } }

        /// <summary>
        /// Well known service identifier for CordlessTelephony.
        /// </summary>
        public static BluetoothService CordlessTelephony { get { return new BluetoothService((Int32)0x00001109); } }

        /// <summary>
        /// Well known service identifier for AudioSource.
        /// </summary>
        public static BluetoothService AudioSource { get { return new BluetoothService((Int32)0x0000110A); } }

        /// <summary>
        /// Well known service identifier for AudioSink.
        /// </summary>
        public static BluetoothService AudioSink { get { return new BluetoothService((Int32)0x0000110B); } }

        /// <summary>
        /// Well known service identifier for AVRemoteControlTarget.
        /// </summary>
        public static BluetoothService AVRemoteControlTarget { get { return new BluetoothService((Int32)0x0000110C); } }

        /// <summary>
        /// Well known service identifier for AdvancedAudioDistribution.
        /// </summary>
        public static BluetoothService AdvancedAudioDistribution { get { return new BluetoothService((Int32)0x0000110D); } }

        /// <summary>
        /// Well known service identifier for AVRemoteControl.
        /// </summary>
        public static BluetoothService AVRemoteControl { get { return new BluetoothService((Int32)0x0000110E); } }

        /// <summary>
        /// Well known service identifier for AVRemoteControlController.
        /// </summary>
        public static BluetoothService AVRemoteControlController { get { return new BluetoothService((Int32)0x0000110F); } }

        /// <summary>
        /// Well known service identifier for Intercom.
        /// </summary>
        public static BluetoothService Intercom { get { return new BluetoothService((Int32)0x00001110); } }

        /// <summary>
        /// Well known service identifier for Fax.
        /// </summary>
        public static BluetoothService Fax { get { return new BluetoothService((Int32)0x00001111); } }

        /// <summary>
        /// Well known service identifier for HeadsetAudioGateway.
        /// </summary>
        public static BluetoothService HeadsetAudioGateway { get { return new BluetoothService((Int32)0x00001112); } }

        /// <summary>
        /// Well known service identifier for WAP.
        /// </summary>
        public static BluetoothService Wap { get { return new BluetoothService((Int32)0x00001113); } }

        /// <summary>
        /// Well known service identifier for WAPClient.
        /// </summary>
        public static BluetoothService WapClient { get { return new BluetoothService((Int32)0x00001114); } }

        /// <summary>
        /// Well known service identifier for PANU.
        /// </summary>
        public static BluetoothService Panu { get { return new BluetoothService((Int32)0x00001115); } }

        /// <summary>
        /// Well known service identifier for NAP.
        /// </summary>
        public static BluetoothService Nap { get { return new BluetoothService((Int32)0x00001116); } }

        /// <summary>
        /// Well known service identifier for GN.
        /// </summary>
        public static BluetoothService GN { get { return new BluetoothService((Int32)0x00001117); } }

        /// <summary>
        /// Well known service identifier for DirectPrinting.
        /// </summary>
        public static BluetoothService DirectPrinting { get { return new BluetoothService((Int32)0x00001118); } }

        /// <summary>
        /// Well known service identifier for ReferencePrinting.
        /// </summary>
        public static BluetoothService ReferencePrinting { get { return new BluetoothService((Int32)0x00001119); } }

        /// <summary>
        /// Well known service identifier for Imaging.
        /// </summary>
        public static BluetoothService Imaging { get { return new BluetoothService((Int32)0x0000111A); } }

        /// <summary>
        /// Well known service identifier for ImagingResponder.
        /// </summary>
        public static BluetoothService ImagingResponder { get { return new BluetoothService((Int32)0x0000111B); } }

        /// <summary>
        /// Well known service identifier for ImagingAutomaticArchive.
        /// </summary>
        public static BluetoothService ImagingAutomaticArchive { get { return new BluetoothService((Int32)0x0000111C); } }

        /// <summary>
        /// Well known service identifier for ImagingReferenceObjects.
        /// </summary>
        public static BluetoothService ImagingReferenceObjects { get { return new BluetoothService((Int32)0x0000111D); } }

        /// <summary>
        /// Well known service identifier for Handsfree.
        /// </summary>
        public static BluetoothService Handsfree { get { return new BluetoothService((Int32)0x0000111E); } }

        /// <summary>
        /// Well known service identifier for HandsfreeAudioGateway.
        /// </summary>
        public static BluetoothService HandsfreeAudioGateway { get { return new BluetoothService((Int32)0x0000111F); } }

        /// <summary>
        /// Well known service identifier for DirectPrintingReferenceObjects.
        /// </summary>
        public static BluetoothService DirectPrintingReferenceObjects { get { return new BluetoothService((Int32)0x00001120); } }

        /// <summary>
        /// Well known service identifier for ReflectedUI.
        /// </summary>
        public static BluetoothService ReflectedUI { get { return new BluetoothService((Int32)0x00001121); } }

        /// <summary>
        /// Well known service identifier for BasicPrinting.
        /// </summary>
        public static BluetoothService BasicPrinting { get { return new BluetoothService((Int32)0x00001122); } }

        /// <summary>
        /// Well known service identifier for PrintingStatus.
        /// </summary>
        public static BluetoothService PrintingStatus { get { return new BluetoothService((Int32)0x00001123); } }

        /// <summary>
        /// Well known service identifier for HumanInterfaceDevice.
        /// </summary>
        public static BluetoothService HumanInterfaceDevice { get { return new BluetoothService((Int32)0x00001124); } }

        /// <summary>
        /// Well known service identifier for HardcopyCableReplacement.
        /// </summary>
        public static BluetoothService HardcopyCableReplacement { get { return new BluetoothService((Int32)0x00001125); } }

        /// <summary>
        /// Well known service identifier for HardcopyCableReplacementPrint.
        /// </summary>
        public static BluetoothService HardcopyCableReplacementPrint { get { return new BluetoothService((Int32)0x00001126); } }

        /// <summary>
        /// Well known service identifier for HardcopyCableReplacementScan.
        /// </summary>
        public static BluetoothService HardcopyCableReplacementScan { get { return new BluetoothService((Int32)0x00001127); } }

        /// <summary>
        /// Well known service identifier for CommonIsdnAccess.
        /// </summary>
        public static BluetoothService CommonIsdnAccess { get { return new BluetoothService((Int32)0x00001128); } }

        /// <summary>
        /// Well known service identifier for VideoConferencingGW.
        /// </summary>
        public static BluetoothService VideoConferencingGW { get { return new BluetoothService((Int32)0x00001129); } }

        /// <summary>
        /// Well known service identifier for UDIMT.
        /// </summary>
        public static BluetoothService UdiMT { get { return new BluetoothService((Int32)0x0000112A); } }

        /// <summary>
        /// Well known service identifier for UDITA.
        /// </summary>
        public static BluetoothService UdiTA { get { return new BluetoothService((Int32)0x0000112B); } }

        /// <summary>
        /// Well known service identifier for AudioVideo.
        /// </summary>
        public static BluetoothService AudioVideo { get { return new BluetoothService((Int32)0x0000112C); } }

        /// <summary>
        /// Well known service identifier for SimAccess.
        /// </summary>
        public static BluetoothService SimAccess { get { return new BluetoothService((Int32)0x0000112D); } }

        /// <summary>
        /// Well known service identifier for PhonebookAccessPce.
        /// </summary>
        public static BluetoothService PhonebookAccessPce { get { return new BluetoothService((Int32)0x0000112E); } }

        /// <summary>
        /// Well known service identifier for PhonebookAccessPse.
        /// </summary>
        public static BluetoothService PhonebookAccessPse { get { return new BluetoothService((Int32)0x0000112F); } }

        /// <summary>
        /// Well known service identifier for PhonebookAccess.
        /// </summary>
        public static BluetoothService PhonebookAccess { get { return new BluetoothService((Int32)0x00001130); } }

        /// <summary>
        /// Well known service identifier for HeadsetHeadset.
        /// </summary>
        public static BluetoothService HeadsetHeadset { get { return new BluetoothService((Int32)0x00001131); } }

        /// <summary>
        /// Well known service identifier for MessageAccessServer.
        /// </summary>
        public static BluetoothService MessageAccessServer { get { return new BluetoothService((Int32)0x00001132); } }

        /// <summary>
        /// Well known service identifier for MessageNotificationServer.
        /// </summary>
        public static BluetoothService MessageNotificationServer { get { return new BluetoothService((Int32)0x00001133); } }

        /// <summary>
        /// Well known service identifier for MessageAccessProfile.
        /// </summary>
        public static BluetoothService MessageAccessProfile { get { return new BluetoothService((Int32)0x00001134); } }

        /// <summary>
        /// Well known service identifier for PnPInformation.
        /// </summary>
        public static BluetoothService PnPInformation { get { return new BluetoothService((Int32)0x00001200); } }

        /// <summary>
        /// Well known service identifier for GenericNetworking.
        /// </summary>
        public static BluetoothService GenericNetworking { get { return new BluetoothService((Int32)0x00001201); } }

        /// <summary>
        /// Well known service identifier for GenericFileTransfer.
        /// </summary>
        public static BluetoothService GenericFileTransfer { get { return new BluetoothService((Int32)0x00001202); } }

        /// <summary>
        /// Well known service identifier for GenericAudio.
        /// </summary>
        public static BluetoothService GenericAudio { get { return new BluetoothService((Int32)0x00001203); } }

        /// <summary>
        /// Well known service identifier for GenericTelephony.
        /// </summary>
        public static BluetoothService GenericTelephony { get { return new BluetoothService((Int32)0x00001204); } }

        /// <summary>
        /// Well known service identifier for UPnp.
        /// </summary>
        public static BluetoothService UPnp { get { return new BluetoothService((Int32)0x00001205); } }

        /// <summary>
        /// Well known service identifier for UPnpIP.
        /// </summary>
        public static BluetoothService UPnpIP { get { return new BluetoothService((Int32)0x00001206); } }

        /// <summary>
        /// Well known service identifier for UPnpIPPan.
        /// </summary>
        public static BluetoothService UPnpIPPan { get { return new BluetoothService((Int32)0x00001300); } }

        /// <summary>
        /// Well known service identifier for UPnpIPLap.
        /// </summary>
        public static BluetoothService UPnpIPLap { get { return new BluetoothService((Int32)0x00001301); } }

        /// <summary>
        /// Well known service identifier for UPnpIPL2Cap.
        /// </summary>
        public static BluetoothService UPnpIPL2Cap { get { return new BluetoothService((Int32)0x00001302); } }

        /// <summary>
        /// Well known service identifier for VideoSource.
        /// </summary>
        public static BluetoothService VideoSource { get { return new BluetoothService((Int32)0x00001303); } }

        /// <summary>
        /// Well known service identifier for VideoSink.
        /// </summary>
        public static BluetoothService VideoSink { get { return new BluetoothService((Int32)0x00001304); } }

        /// <summary>
        /// Well known service identifier for VideoDistribution.
        /// </summary>
        public static BluetoothService VideoDistribution { get { return new BluetoothService((Int32)0x00001305); } }

        /// <summary>
        /// Well known service identifier for HealthDevice.
        /// </summary>
        public static BluetoothService HealthDevice { get { return new BluetoothService((Int32)0x00001400); } }

        /// <summary>
        /// Well known service identifier for HealthDeviceSource.
        /// </summary>
        public static BluetoothService HealthDeviceSource { get { return new BluetoothService((Int32)0x00001401); } }

        /// <summary>
        /// Well known service identifier for HealthDeviceSink.
        /// </summary>
        public static BluetoothService HealthDeviceSink { get { return new BluetoothService((Int32)0x00001402); } }
        #endregion

        #region IEquatable<BluetoothService> Members

        ///<returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter, false otherwise.</returns>
        public bool Equals(BluetoothService other)
        {
            // A null argument is unequal. Only Uuid is compared, so two distinct instances built
            // from the same short code are equal, and so is an instance built from the equivalent
            // full Guid.
            return (other != null) && (this.Uuid == other.Uuid);
        }

        #endregion

        ///<returns>true if the specified object is equal to the current object, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a BluetoothService becomes null through the as cast and so
            // compares unequal. This includes null itself and a bare Guid with the same value.
            return Equals(obj as BluetoothService);
        }

        ///<returns>the hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Hashes exactly the field that Equals compares, so services that are equal always
            // hash alike.
            return Uuid.GetHashCode();
        }

        /// <summary>
        /// Gets the short identifier of the service, if it can be determined. For non-standard
        /// services, or services where a short id cannot be determined, this property returns
        /// <langword>null</langword>.
        /// </summary>
        /// <seealso cref="Uuid"/>
        /// <seealso cref="BluetoothService.ToByteArray"/>
        private ushort? GetShortId()
        {
            // UUID's have 128 bits of which only 16 bits are significant and the rest
            // is mapped with well defined values. Exposing UUID as-is simply doesn't
            // make sense, so let's just get the significants 16 bits.
            // NOTE: BitConverter depends on endianness of the platform.
            ushort id = BitConverter.ToUInt16(ToByteArray(), 0);
            // The short id is kept only if a service rebuilt from it has the same Uuid. This
            // rejects any UUID whose other bits are not the base pattern used by the Int32
            // constructor, and any whose first field has bits set above the low 16. For example,
            // 00001101-0000-1000-8000-00805F9B34FB starts with bytes 01 11, which read on a
            // little-endian platform as 0x1101. The rebuilt UUID matches, so 0x1101 is returned.
            // 00011101-0000-1000-8000-00805F9B34FB also reads as 0x1101, but its rebuilt UUID
            // differs, so the result is null. The comparison goes through Equals, which reads only
            // Uuid, so the temporary instance's Name and ShortId are never evaluated here.
            return Equals(new BluetoothService((Int32)id)) ? (ushort?)id : null;
        }

        /// <summary>
        /// Converts the UUID to a 16 byte array.
        /// </summary>
        /// <seealso cref="Uuid"/>
        /// <seealso cref="BluetoothService.ShortId"/>
        public Byte[] ToByteArray()
        {
            // Guid.ToByteArray returns a new 16-byte array on each call, so changing the returned
            // array does not change Uuid. The first three UUID fields are written in little-endian
            // order. The short code 0x1101 of SerialPort therefore comes out as 01 11 00 00 in the
            // first four bytes, followed by 00 00, then 00 10, and then the last eight bytes in
            // UUID order.
            return Uuid.ToByteArray();
        }

        ///<summary>
        /// Gets the name of the service if the service is known and has a standard short string representation.
        ///</summary>
        private string GetName()
        {
            string name;
            // Name is derived through ShortId, so a UUID that fails the round trip in GetShortId
            // never gets a name. This holds even when its low 16 bits match one of the cases in
            // TryGetName.
            ushort? id = ShortId;
            // Null means either that there is no recoverable short id, or that the short id has no
            // entry in TryGetName.
            return (id != null && TryGetName(id.Value, out name)) ? name : null;
        }

        /// <summary>
        /// Maps a short code to its display text. The cases must track the predefined service
        /// values: a code that has a property but no case here would give that service a null Name.
        /// The display strings are spaced differently from the property names, so the two cannot be
        /// derived from each other.
        /// </summary>
        private static bool TryGetName(ushort shortId, out string result)
        {
            // An out parameter must be assigned on every path. Starting at null also makes the
            // default branch, and any code without a case, report failure.
            result = null;

            // The argument is a ushort, so every case lies in 0x0000 to 0xFFFF. The cases are
            // written as four hex digits for that reason.
            switch (shortId)
            {
                case 0x0000:
                    result = "Bluetooth Base";
                    break;

                case 0x0001:
                    result = "SDP Protocol";
                    break;

                case 0x0002:
                    result = "UDP Protocol";
                    break;

                case 0x0003:
                    result = "RF Comm Protocol";
                    break;

                case 0x0004:
                    result = "TCP Protocol";
                    break;

                case 0x0005:
                    result = "TCS Binary Protocol";
                    break;

                case 0x0006:
                    result = "TCS AT Protocol";
                    break;

                case 0x0007:
                    result = "ATT Protocol";
                    break;

                case 0x0008:
                    result = "Obex Protocol";
                    break;

                case 0x0009:
                    result = "IP Protocol";
                    break;

                case 0x000A:
                    result = "FTP Protocol";
                    break;

                case 0x000C:
                    result = "HTTP Protocol";
                    break;

                case 0x000E:
                    result = "WSP Protocol";
                    break;

                case 0x000F:
                    result = "BNEP Protocol";
                    break;

                case 0x0010:
                    result = "UPnP Protocol";
                    break;

                case 0x0011:
                    result = "HIDP Protocol";
                    break;

                case 0x0012:
                    result = "Hardcopy Control Channel Protocol";
                    break;

                case 0x0014:
                    result = "Hardcopy Data Channel Protocol";
                    break;

                case 0x0016:
                    result = "Hardcopy Notification Protocol";
                    break;

                case 0x0017:
                    result = "AV CTP Protocol";
                    break;

                case 0x0019:
                    result = "AV DTP Protocol";
                    break;

                case 0x001B:
                    result = "CMTP Protocol";
                    break;

                case 0x001D:
                    result = "UDI C Plane Protocol";
                    break;

                case 0x001E:
                    result = "MCAP Control Channel Protocol";
                    break;

                case 0x001F:
                    result = "MCAP Data Channel Protocol";
                    break;

                // 0x0100 matches L2CapProtocol. That property's literal is written with nine hex
                // digits but has the same value, 256.
                case 0x0100:
                    result = "L2 Cap Protocol";
                    break;

                // The cases jump from 0x0100 to 0x1000 and later skip whole ranges. Only codes
                // that have a predefined property are listed.
                case 0x1000:
                    result = "Service Discovery Server";
                    break;

                case 0x1001:
                    result = "Browse Group Descriptor";
                    break;

                case 0x1002:
                    result = "Public Browse Group";
                    break;

                case 0x1101:
                    result = "Serial Port";
                    break;

                case 0x1102:
                    result = "LanAccess Using Ppp";
                    break;

                case 0x1103:
                    result = "Dialup Networking";
                    break;

                case 0x1104:
                    result = "IrMC Sync";
                    break;

                case 0x1105:
                    result = "Obex Object Push";
                    break;

                case 0x1106:
                    result = "Obex File Transfer";
                    break;

                case 0x1107:
                    result = "IrMC Sync Command";
                    break;

                case 0x1108:
                    result = "Headset";
                    break;

                case 0x1109:
                    result = "Cordless Telephony";
                    break;

                case 0x110A:
                    result = "Audio Source";
                    break;

                case 0x110B:
                    result = "Audio Sink";
                    break;

                case 0x110C:
                    result = "AV Remote Control Target";
                    break;

                case 0x110D:
                    result = "Advanced Audio Distribution";
                    break;

                case 0x110E:
                    result = "AV Remote Control";
                    break;

                case 0x110F:
                    result = "AV Remote Control Controller";
                    break;

                case 0x1110:
                    result = "Intercom";
                    break;

                case 0x1111:
                    result = "Fax";
                    break;

                case 0x1112:
                    result = "Headset Audio Gateway";
                    break;

                case 0x1113:
                    result = "WAP";
                    break;

                case 0x1114:
                    result = "WAP Client";
                    break;

                case 0x1115:
                    result = "PANU";
                    break;

                case 0x1116:
                    result = "NAP";
                    break;

                case 0x1117:
                    result = "GN";
                    break;

                case 0x1118:
                    result = "Direct Printing";
                    break;

                case 0x1119:
                    result = "Reference Printing";
                    break;

                case 0x111A:
                    result = "Imaging";
                    break;

                case 0x111B:
                    result = "Imaging Responder";
                    break;

                case 0x111C:
                    result = "Imaging Automatic Archive";
                    break;

                case 0x111D:
                    result = "Imaging Reference Objects";
                    break;

                case 0x111E:
                    result = "Handsfree";
                    break;

                case 0x111F:
                    result = "Handsfree Audio Gateway";
                    break;

                case 0x1120:
                    result = "Direct Printing Reference Objects";
                    break;

                case 0x1121:
                    result = "Reflected UI";
                    break;

                case 0x1122:
                    result = "Basic Printing";
                    break;

                case 0x1123:
                    result = "Printing Status";
                    break;

                case 0x1124:
                    result = "Human Interface Device";
                    break;

                case 0x1125:
                    result = "Hardcopy Cable Replacement";
                    break;

                case 0x1126:
                    result = "Hardcopy Cable Replacement Print";
                    break;

                case 0x1127:
                    result = "Hardcopy Cable Replacement Scan";
                    break;

                case 0x1128:
                    result = "Comm on ISDN Access";
                    break;

                case 0x1129:
                    result = "Video ConferencingGW";
                    break;

                case 0x112A:
                    result = "UDI MT";
                    break;

                case 0x112B:
                    result = "UDI TA";
                    break;

                case 0x112C:
                    result = "Audio Video";
                    break;

                case 0x112D:
                    result = "Sim Access";
                    break;

                case 0x112E:
                    result = "Phonebook Access Pce";
                    break;

                case 0x112F:
                    result = "Phonebook Access Pse";
                    break;

                case 0x1130:
                    result = "Phonebook Access";
                    break;

                case 0x1131:
                    result = "Headset Headset";
                    break;

                case 0x1132:
                    result = "Message Access Server";
                    break;

                case 0x1133:
                    result = "Message Notification Server";
                    break;

                case 0x1134:
                    result = "Message Access Profile";
                    break;

                case 0x1200:
                    result = "PnP Information";
                    break;

                case 0x1201:
                    result = "Generic Networking";
                    break;

                case 0x1202:
                    result = "Generic File Transfer";
                    break;

                case 0x1203:
                    result = "Generic Audio";
                    break;

                case 0x1204:
                    result = "Generic Telephony";
                    break;

                case 0x1205:
                    result = "UPnP";
                    break;

                case 0x1206:
                    result = "UPnP IP";
                    break;

                case 0x1300:
                    result = "UPnP IP PAN";
                    break;

                case 0x1301:
                    result = "UPnP IP LAP";
                    break;

                case 0x1302:
                    result = "UPnP IP L2 Cap";
                    break;

                case 0x1303:
                    result = "Video Source";
                    break;

                case 0x1304:
                    result = "Video Sink";
                    break;

                case 0x1305:
                    result = "Video Distribution";
                    break;

                case 0x1400:
                    result = "Health Device";
                    break;

                case 0x1401:
                    result = "Health Device Source";
                    break;

                case 0x1402:
                    result = "Health Device Sink";
                    break;

                // Codes with no case, such as 0x000B, 0x000D, 0x0013 or 0x1135, leave result null.
                // A service built from such a code still has a ShortId, because the round trip
                // succeeds, but its Name is null.
                default:
                    break;
            }

            // Success is judged by result alone, so every case must assign a non-null string. A
            // case that left result null would be reported as an unknown code, and the service
            // would get a null Name.
            return result != null;
        }
    }
}
