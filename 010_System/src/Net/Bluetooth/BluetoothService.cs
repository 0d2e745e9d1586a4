namespace System.Net.Bluetooth
{
    /// <summary>
    ///     Specifies a kind of Bluetooth service.
    /// </summary>
    public class BluetoothService : IEquatable<BluetoothService>
    {
        /// <summary>
        /// Computed lazily on first read of Name, so a service created only for comparison never
        /// runs the name lookup.
        /// </summary>
        private OnDemand<string> _Name;
        /// <summary>
        /// Computed lazily on first read of ShortId; the value is null when the 128-bit identifier
        /// does not sit on the Bluetooth base, so null is a valid cached result, not "not yet
        /// computed".
        /// </summary>
        private OnDemand<UInt16?> _ShortId;

        /// <summary>
        ///     Gets the human-readable name of the service kind.
        /// </summary>
        public string Name
        {
            // Null whenever ShortId is null or the 16-bit value has no entry in the name table;
            // callers must handle a null name.
            get { return _Name.Value; }
        }

        /// <summary>
        ///     Gets the Bluetooth SDP 16-bit identifier for the service kind.
        /// </summary>
        public UInt16? ShortId
        {
            // Reading this may build a second BluetoothService inside GetShortId, which is why the
            // value is cached instead of recomputed.
            get { return _ShortId.Value; }
        }

        /// <summary>
        ///     Gets the Bluetooth SDP 128-bit identifier for the service kind.
        /// </summary>
        public Guid Uuid { get; private set; }

        /// <summary>
        /// Every other constructor funnels through here, so Uuid is the only state that identity,
        /// equality and hashing depend on.
        /// </summary>
        internal BluetoothService(Guid id)
        {
            // Uuid is set before the lazy holders exist, and both lazy computations read it, so
            // this order keeps them from seeing an empty identifier.
            Uuid = id;

            // The delegates are stored, not invoked; nothing here touches the name table, so
            // construction stays cheap for the many static properties.
            _Name = new OnDemand<string>(GetName);
            _ShortId = new OnDemand<UInt16?>(GetShortId);
        }

        /// <summary>
        /// Places the 16-bit value in the first field of the Bluetooth base identifier and keeps
        /// the remaining fields fixed. For example, 0x1101 gives the base identifier with
        /// 0x00001101 as its first 32-bit field. The int is taken whole, so values above 0xFFFF
        /// also land in that first field, and GetShortId will then report no short id.
        /// </summary>
        internal BluetoothService(int shortId)
            : this(new Guid(shortId, 0, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5f, 0x9b, 0x34, 0xfb))
        {
        }

        /// <summary>
        ///     Determines whether or not a BluetoothService instance is equal to another instance.
        /// </summary>
        /// <param name="other">The instance that the instance will be compared to.</param>
        /// <returns>Returns true if the instances are the same; returns false otherwise.</returns>
        public bool Equals(BluetoothService other)
        {
            // Equality rests only on Uuid, so two instances built separately, such as two reads of
            // the same static property, compare equal.
            return other != null && Uuid == other.Uuid;
        }

        /// <summary>
        ///     Determines whether or not a BluetoothService instance is equal to another object.
        /// </summary>
        /// <param name="obj">The instance that the BluetoothService instance will be compared to.</param>
        /// <returns>Returns true if the instances are the same; returns false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // The "as" cast yields null for a non-BluetoothService object, and the typed overload
            // then returns false.
            return this.Equals(obj as BluetoothService);
        }

        /// <summary>
        ///     Returns the hash code for the BluetoothService instance.
        /// </summary>
        /// <returns>Returns the hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, which keeps the equality and hash
            // contract consistent for use as a dictionary key.
            return Uuid.GetHashCode();
        }

        /// <summary>
        /// Resolves the readable name from the 16-bit form; identifiers that are not on the
        /// Bluetooth base never reach the table.
        /// </summary>
        private string GetName()
        {
            string result;

            // Reading ShortId here may trigger its lazy computation first, so Name depends on
            // ShortId and never the other way round.
            UInt16? shortId = ShortId;
            // The null check short-circuits, so TryGetName is only called with a real 16-bit
            // value.
            if (shortId != null && TryGetName(shortId.Value, out result))
            {
                return result;
            }

            // Reached both for full 128-bit identifiers and for 16-bit values missing from the
            // table, so a null name does not tell which case applied.
            return null;
        }

        /// <summary>
        /// Derives the 16-bit form by rebuilding a base identifier from the low bytes and checking
        /// that it round-trips to this Uuid.
        /// </summary>
        private UInt16? GetShortId()
        {
            // Guid.ToByteArray stores its first 32-bit field little-endian, so bytes 0 and 1 hold
            // that field's low 16 bits. For 0x1101 the array starts 0x01, 0x11, and BitConverter
            // reads them back as 0x1101 on a little-endian machine.
            UInt16 shortId = BitConverter.ToUInt16(ToByteArray(), 0);

            // The round-trip rejects any identifier whose upper 16 bits of the first field, or
            // whose other fields, differ from the base. Without it, an arbitrary 128-bit
            // identifier would be reported with a misleading short id built from its first two
            // bytes.
            return Equals(new BluetoothService(shortId)) ? shortId : (UInt16?)null;
        }

        /// <summary>
        ///     A byte array representation of the service kind.
        /// </summary>
        /// <returns>The 16-byte array that represents the 128-bit service kind identifier.</returns>
        public byte[] ToByteArray()
        {
            // A new array comes back on each call, so a caller can change it without affecting
            // this instance.
            return Uuid.ToByteArray();
        }

        /// <summary>
        ///     Gets the main Bluetooth Base.
        /// </summary>
        public static BluetoothService BluetoothBase { get { return new BluetoothService(0x0); } }

        /// <summary>
        ///     Gets the Service Discovery Protocol (SDP) Protocol.
        /// </summary>
        public static BluetoothService SdpProtocol { get { return new BluetoothService(0x0001); } }

        /// <summary>
        ///     Gets the User Datagram Protocol (UDP) Protocol.
        /// </summary>
        public static BluetoothService UdpProtocol { get { return new BluetoothService(0x0002); } }

        /// <summary>
        ///     Gets the RFCOMM Protocol.
        /// </summary>
        public static BluetoothService RFCommProtocol { get { return new BluetoothService(0x0003); } }

        /// <summary>
        ///     Gets the Transmission Control Protocol (TCP) Protocol.
        /// </summary>
        public static BluetoothService TcpProtocol { get { return new BluetoothService(0x0004); } }

        /// <summary>
        ///     Gets the Telephony Control Protocol (TCP) "Binary" phone protocol.
        /// </summary>
        public static BluetoothService TcsBinProtocol { get { return new BluetoothService(0x0005); } }

        /// <summary>
        ///     Gets the Telephony Control Protocol (TCP) "AT" phone protocol.
        /// </summary>
        public static BluetoothService TcsAtProtocol { get { return new BluetoothService(0x0006); } }

        /// <summary>
        ///     Gets the Attribute Protocol (ATT) Protocol.
        /// </summary>
        public static BluetoothService AttProtocol { get { return new BluetoothService(0x0007); } }

        /// <summary>
        ///     Gets the Object Exchange (OBEX) Protocol.
        /// </summary>
        public static BluetoothService ObexProtocol { get { return new BluetoothService(0x0008); } }

        /// <summary>
        ///     Gets the Internet Protocol (IP) Protocol.
        /// </summary>
        public static BluetoothService IPProtocol { get { return new BluetoothService(0x0009); } }

        /// <summary>
        ///     Gets the File Transfer Protocol (FTP) Protocol.
        /// </summary>
        public static BluetoothService FtpProtocol { get { return new BluetoothService(0x000A); } }

        /// <summary>
        ///     Gets the Hypertext Transfer Protocol (HTTP) Protocol.
        /// </summary>
        public static BluetoothService HttpProtocol { get { return new BluetoothService(0x000C); } }

        /// <summary>
        ///     Gets the Wireless Session Protocol (WSP) Protocol.
        /// </summary>
        public static BluetoothService WspProtocol { get { return new BluetoothService(0x000E); } }

        /// <summary>
        ///     Gets the Bluetooth Network Encapsulation (BNEP) Protocol.
        /// </summary>
        public static BluetoothService BnepProtocol { get { return new BluetoothService(0x000F); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) Protocol.
        /// </summary>
        public static BluetoothService UpnpProtocol { get { return new BluetoothService(0x0010); } }

        /// <summary>
        ///     Gets the Human Input Device (HID) Interface Protocol.
        /// </summary>
        public static BluetoothService HidpProtocol { get { return new BluetoothService(0x0011); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Control Channel Protocol.
        /// </summary>
        public static BluetoothService HardcopyControlChannelProtocol { get { return new BluetoothService(0x0012); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Data Channel Protocol.
        /// </summary>
        public static BluetoothService HardcopyDataChannelProtocol { get { return new BluetoothService(0x0014); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Notification Protocol.
        /// </summary>
        public static BluetoothService HardcopyNotificationProtocol { get { return new BluetoothService(0x0016); } }

        /// <summary>
        ///     Gets the Audio/Video Control Transport Protocol (AVCTP) Protocol.
        /// </summary>
        public static BluetoothService AvctpProtocol { get { return new BluetoothService(0x0017); } }

        /// <summary>
        ///     Gets the Audio/Video Data Transport Protocol (AVDTP) Protocol.
        /// </summary>
        public static BluetoothService AvdtpProtocol { get { return new BluetoothService(0x0019); } }

        /// <summary>
        ///     Gets the Common ISDN Access Profile (CIPA) Protocol.
        /// </summary>
        public static BluetoothService CmtpProtocol { get { return new BluetoothService(0x001B); } }

        /// <summary>
        ///     Gets the Unrestricted Digital Information (UDI) Profile C-Plane (CPlane) Protocol.
        /// </summary>
        public static BluetoothService UdiCPlaneProtocol { get { return new BluetoothService(0x001D); } }

        /// <summary>
        ///     Gets the Multicap (MCAP) Control Channel Protocol (MCAP) Protocol.
        /// </summary>
        public static BluetoothService McapControlChannelProtocol { get { return new BluetoothService(0x001E); } }

        /// <summary>
        ///     Gets the Multicap (MCAP) Data Channel Protocol Protocol.
        /// </summary>
        public static BluetoothService McapDataChannelProtocol { get { return new BluetoothService(0x001F); } }

        /// <summary>
        ///     Gets the Logical Link Control / Adaption Layer Protocol (L2CAP) Protocol.
        /// </summary>
        public static BluetoothService L2CapProtocol { get { return new BluetoothService(0x0100); } }

        /// <summary>
        ///     Gets the Service Discovery Server Service Class.
        /// </summary>
        public static BluetoothService ServiceDiscoveryServer { get { return new BluetoothService(0x1000); } }

        /// <summary>
        ///     Gets the Browse Group Descriptor Service Class.
        /// </summary>
        public static BluetoothService BrowseGroupDescriptor { get { return new BluetoothService(0x1001); } }

        /// <summary>
        ///     Gets the Public Browse Group Service Class.
        /// </summary>
        public static BluetoothService PublicBrowseGroup { get { return new BluetoothService(0x1002); } }

        /// <summary>
        ///     Gets the Serial Port (SPP) Profile Service Class.
        /// </summary>
        public static BluetoothService SerialPort { get { return new BluetoothService(0x1101); } }

        /// <summary>
        ///     Gets the LAN Access Using PPP Profile Service Class.
        /// </summary>
        /// <remarks>Also known as the LAP Profile.</remarks>
        public static BluetoothService LanAccessUsingPpp { get { return new BluetoothService(0x1102); } }

        /// <summary>
        ///     Gets the Dial-up Networking (DUN) Profile Service Class.
        /// </summary>
        public static BluetoothService DialupNetworking { get { return new BluetoothService(0x1103); } }

        /// <summary>
        ///     Gets the IrMC Sync Profile Service Class.
        /// </summary>
        public static BluetoothService IrMCSync { get { return new BluetoothService(0x1104); } }

        /// <summary>
        ///     Gets the Obex Object Push Profile Service Class.
        /// </summary>
        public static BluetoothService ObexObjectPush { get { return new BluetoothService(0x1105); } }

        /// <summary>
        ///     Gets the OBEX File Transfer Profile Service Class.
        /// </summary>
        public static BluetoothService ObexFileTransfer { get { return new BluetoothService(0x1106); } }

        /// <summary>
        ///     Gets the IrMC Sync Command Service Class.
        /// </summary>
        public static BluetoothService IrMCSyncCommand { get { return new BluetoothService(0x1107); } }

        /// <summary>
        ///     Gets the Headset Profile Service Class.
        /// </summary>
        public static BluetoothService Headset { get { return new BluetoothService(0x1108); } }

        /// <summary>
        ///     Gets the Cordless Telephony Profile Service Class.
        /// </summary>
        public static BluetoothService CordlessTelephony { get { return new BluetoothService(0x1109); } }

        /// <summary>
        ///     Gets the Audio Source Service Class Service Class.
        /// </summary>
        public static BluetoothService AudioSource { get { return new BluetoothService(0x110A); } }

        /// <summary>
        ///     Gets the Audio Sink Service Class Service Class.
        /// </summary>
        public static BluetoothService AudioSink { get { return new BluetoothService(0x110B); } }

        /// <summary>
        ///     Gets the Audio Video Remote Control Target Service Class.
        /// </summary>
        public static BluetoothService AVRemoteControlTarget { get { return new BluetoothService(0x110C); } }

        /// <summary>
        ///     Gets the Audio/Video Distribution Transport Profile Service Class.
        /// </summary>
        /// <remarks>Also known as the A2DP Profile.</remarks>
        public static BluetoothService AdvancedAudioDistribution { get { return new BluetoothService(0x110D); } }

        /// <summary>
        ///     Gets the Audio Video Remote Control Profile Service Class.
        /// </summary>
        public static BluetoothService AVRemoteControl { get { return new BluetoothService(0x110E); } }

        /// <summary>
        ///     Gets the Audio/Video Control Service Class.
        /// </summary>
        public static BluetoothService AVRemoteControlController { get { return new BluetoothService(0x110F); } }

        /// <summary>
        ///     Gets the Intercom Profile Service Class.
        /// </summary>
        public static BluetoothService Intercom { get { return new BluetoothService(0x1110); } }

        /// <summary>
        ///     Gets the Fax Profile Service Class.
        /// </summary>
        public static BluetoothService Fax { get { return new BluetoothService(0x1111); } }

        /// <summary>
        ///     Gets the Headset - Audio Gateway (AG) Service Class.
        /// </summary>
        public static BluetoothService HeadsetAudioGateway { get { return new BluetoothService(0x1112); } }

        /// <summary>
        ///     Gets the Wireless Application Protocol (WAP) Profile Service Class.
        /// </summary>
        public static BluetoothService Wap { get { return new BluetoothService(0x1113); } }

        /// <summary>
        ///     Gets the Wireless Application Protocol (WAP) Client Service Class.
        /// </summary>
        public static BluetoothService WapClient { get { return new BluetoothService(0x1114); } }

        /// <summary>
        ///     Gets the Personal Area Networking User Service Class.
        /// </summary>
        public static BluetoothService Panu { get { return new BluetoothService(0x1115); } }

        /// <summary>
        ///     Gets the Network Access Point (NAP) Service Class.
        /// </summary>
        public static BluetoothService Nap { get { return new BluetoothService(0x1116); } }

        /// <summary>
        ///     Gets the Group Network (GN)  Service Class.
        /// </summary>
        public static BluetoothService GN { get { return new BluetoothService(0x1117); } }

        /// <summary>
        ///     Gets the Direct Printing Profile Service Class.
        /// </summary>
        public static BluetoothService DirectPrinting { get { return new BluetoothService(0x1118); } }

        /// <summary>
        ///     Gets the Reference Printing Profile Service Class.
        /// </summary>
        public static BluetoothService ReferencePrinting { get { return new BluetoothService(0x1119); } }

        /// <summary>
        ///     Gets the Basic Imaging Profile Service Class.
        /// </summary>
        public static BluetoothService Imaging { get { return new BluetoothService(0x111A); } }

        /// <summary>
        ///     Gets the Imaging Responder Service Class Service Class.
        /// </summary>
        public static BluetoothService ImagingResponder { get { return new BluetoothService(0x111B); } }

        /// <summary>
        ///     Gets the Imaging Automatic Archive Profile Service Class.
        /// </summary>
        public static BluetoothService ImagingAutomaticArchive { get { return new BluetoothService(0x111C); } }

        /// <summary>
        ///     Gets the Imaging Reference Objects Profile Service Class.
        /// </summary>
        public static BluetoothService ImagingReferenceObjects { get { return new BluetoothService(0x111D); } }

        /// <summary>
        ///     Gets the Hands Free Profile Service Class.
        /// </summary>
        public static BluetoothService Handsfree { get { return new BluetoothService(0x111E); } }

        /// <summary>
        ///     Gets the Hands Free - Audio Gateway (AG) Service Class.
        /// </summary>
        public static BluetoothService HandsfreeAudioGateway { get { return new BluetoothService(0x111F); } }

        /// <summary>
        ///     Gets the Direct Printing Reference Objects Service - Service Class.
        /// </summary>
        public static BluetoothService DirectPrintingReferenceObjects { get { return new BluetoothService(0x1120); } }

        /// <summary>
        ///     Gets the Reflected UI Service Class.
        /// </summary>
        public static BluetoothService ReflectedUI { get { return new BluetoothService(0x1121); } }

        /// <summary>
        ///     Gets the Basic Printing Profile Service Class.
        /// </summary>
        public static BluetoothService BasicPrinting { get { return new BluetoothService(0x1122); } }

        /// <summary>
        ///     Gets the Printing Status Service Class Service Class.
        /// </summary>
        public static BluetoothService PrintingStatus { get { return new BluetoothService(0x1123); } }

        /// <summary>
        ///     Gets the Human Input Device (HID) Service Class.
        /// </summary>
        public static BluetoothService HumanInterfaceDevice { get { return new BluetoothService(0x1124); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Profile Service Class.
        /// </summary>
        public static BluetoothService HardcopyCableReplacement { get { return new BluetoothService(0x1125); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Print Service Service Class.
        /// </summary>
        public static BluetoothService HardcopyCableReplacementPrint { get { return new BluetoothService(0x1126); } }

        /// <summary>
        ///     Gets the Hardcopy Cable Replacement (HCR) Scan Service Service Class.
        /// </summary>
        public static BluetoothService HardcopyCableReplacementScan { get { return new BluetoothService(0x1127); } }

        /// <summary>
        ///     Gets the Common ISDN Access Profile Service Class.
        /// </summary>
        public static BluetoothService CommonIsdnAccess { get { return new BluetoothService(0x1128); } }

        /// <summary>
        ///     Gets the Video Conferencing GW Service Class.
        /// </summary>
        public static BluetoothService VideoConferencingGW { get { return new BluetoothService(0x1129); } }

        /// <summary>
        ///     Gets the Unrestricted Digital Information (UDI) Profile - Master/Modem (MT) Service Class.
        /// </summary>
        public static BluetoothService UdiMT { get { return new BluetoothService(0x112A); } }

        /// <summary>
        ///     Gets the Unrestricted Digital Information (UDI) Profile - Terminal Adapter (TA) Service Class.
        /// </summary>
        public static BluetoothService UdiTA { get { return new BluetoothService(0x112B); } }

        /// <summary>
        ///     Gets the Audio/Video Service Class.
        /// </summary>
        public static BluetoothService AudioVideo { get { return new BluetoothService(0x112C); } }

        /// <summary>
        ///     Gets the SIM Access Profile Service Class.
        /// </summary>
        public static BluetoothService SimAccess { get { return new BluetoothService(0x112D); } }

        /// <summary>
        ///     Gets the Phonebook Access Profile (PCE) Service Class.
        /// </summary>
        public static BluetoothService PhonebookAccessPce { get { return new BluetoothService(0x112E); } }

        /// <summary>
        ///     Gets the Phonebook Access Profile (PSE) Service Class.
        /// </summary>
        public static BluetoothService PhonebookAccessPse { get { return new BluetoothService(0x112F); } }

        /// <summary>
        ///     Gets the Phonebook Access Profile Service Class.
        /// </summary>
        public static BluetoothService PhonebookAccess { get { return new BluetoothService(0x1130); } }

        /// <summary>
        ///     Gets the Headset Service Class.
        /// </summary>
        public static BluetoothService HeadsetHeadset { get { return new BluetoothService(0x1131); } }

        /// <summary>
        ///     Gets the Message Access Profile Service Class Service Class.
        /// </summary>
        public static BluetoothService MessageAccessServer { get { return new BluetoothService(0x1132); } }

        /// <summary>
        ///     Gets the Message Notification Service Service Class.
        /// </summary>
        public static BluetoothService MessageNotificationServer { get { return new BluetoothService(0x1133); } }

        /// <summary>
        ///     Gets the Message Access Profile.
        /// </summary>
        public static BluetoothService MessageAccessProfile { get { return new BluetoothService(0x1134); } }

        /// <summary>
        ///     Gets the Device Identification (DID) Service Class.
        /// </summary>
        public static BluetoothService PnPInformation { get { return new BluetoothService(0x1200); } }

        /// <summary>
        ///     Gets the Generic Networking Service Class.
        /// </summary>
        public static BluetoothService GenericNetworking { get { return new BluetoothService(0x1201); } }

        /// <summary>
        ///     Gets the Generic File Transfer Service Class.
        /// </summary>
        public static BluetoothService GenericFileTransfer { get { return new BluetoothService(0x1202); } }

        /// <summary>
        ///     Gets the Generic Audio Service Class.
        /// </summary>
        public static BluetoothService GenericAudio { get { return new BluetoothService(0x1203); } }

        /// <summary>
        ///     Gets the Generic Telephony Service Class.
        /// </summary>
        public static BluetoothService GenericTelephony { get { return new BluetoothService(0x1204); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) Service Class.
        /// </summary>
        public static BluetoothService UPnp { get { return new BluetoothService(0x1205); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) IP Service Class.
        /// </summary>
        public static BluetoothService UPnpIP { get { return new BluetoothService(0x1206); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) IP Personal Area Networking Profile (PAN) Service Class.
        /// </summary>
        public static BluetoothService UPnpIPPan { get { return new BluetoothService(0x1300); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) IP Local Link Profile (LAP) Service Class.
        /// </summary>
        public static BluetoothService UPnpIPLap { get { return new BluetoothService(0x1301); } }

        /// <summary>
        ///     Gets the Universal Plug and Play (UPnP) IP L2CAP Profile Service Class.
        /// </summary>
        public static BluetoothService UPnpIPL2Cap { get { return new BluetoothService(0x1302); } }

        /// <summary>
        ///     Gets the Video Source Service Class.
        /// </summary>
        public static BluetoothService VideoSource { get { return new BluetoothService(0x1303); } }

        /// <summary>
        ///     Gets the Video Sink Service Class.
        /// </summary>
        public static BluetoothService VideoSink { get { return new BluetoothService(0x1304); } }

        /// <summary>
        ///     Gets the Video Distribution Profile Service Class.
        /// </summary>
        public static BluetoothService VideoDistribution { get { return new BluetoothService(0x1305); } }

        /// <summary>
        ///     Gets the Health Device Profile Service Class.
        /// </summary>
        public static BluetoothService HealthDevice { get { return new BluetoothService(0x1400); } }

        /// <summary>
        ///     Gets the Health Device Profile Service Class - Source Service Class.
        /// </summary>
        public static BluetoothService HealthDeviceSource { get { return new BluetoothService(0x1401); } }

        /// <summary>
        ///     Gets the Health Device Profile Service Class - Sink Service Class.
        /// </summary>
        public static BluetoothService HealthDeviceSink { get { return new BluetoothService(0x1402); } }

        /// <summary>
        /// Maps a 16-bit identifier to a display string; returns false and sets result to null for
        /// any value with no case. The strings are written separately from the doc comments on the
        /// static properties and do not always match their wording, so keep both in step when you
        /// add an identifier.
        /// </summary>
        private static Boolean TryGetName(UInt16 shortId, out String result)
        {
            // An out parameter must be assigned on every path, and null here doubles as the "not
            // found" signal checked at the end.
            result = null;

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
                case 0x0100:
                    result = "L2 Cap Protocol";
                    break;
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
                // Unlisted values, including gaps between listed ones, leave result null.
                default:
                    break;
            }

            // Success is judged by whether any case set a string, so every case must set a
            // non-null value or it will read as unknown.
            return result != null;
        }
    }
}
