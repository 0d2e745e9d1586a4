/*
 * Translates a text name into one of the service identifiers held as static fields on the
 * InTheHand.Net BluetoothService class, using the Try pattern: the Guid comes back through an out
 * parameter and a bool says whether the name was recognised. Matching ignores case but is
 * otherwise exact, so the caller must pass the field name itself, with no spaces, prefixes or
 * aliases. The class keeps no state, so separate calls never affect each other.
 */
using System;

using InTheHand.Net.Bluetooth;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Configurer.Printer
{
    /// <summary>
    /// Static and internal, with a single entry point and no fields, caches or tables; the whole
    /// mapping lives in the switch below.
    /// </summary>
    internal static class BluetoothServiceHelper
    {
        /// <summary>
        /// Returns true and the matching Guid when name equals one of the BluetoothService field
        /// names, ignoring case; for null, empty or unknown names it returns false and leaves
        /// result as Guid.Empty. For example, "serialPort" becomes "SERIALPORT", hits that case and
        /// yields BluetoothService.SerialPort with true, while "Serial Port" or " SerialPort" match
        /// no label and yield false.
        /// </summary>
        public static bool TryGetBluetoothService(string name, out Guid result)
        {
            // The out parameter must be assigned on every path, and Guid.Empty is also the
            // not-found marker tested by the final return, so this assignment has to come before
            // any branch.
            result = Guid.Empty;

            // Null and empty names skip the switch entirely; calling ToUpperInvariant on null
            // would throw, so this guard turns a null name into a plain false rather than an
            // exception. Whitespace-only names pass the guard but then match no case.
            if (!string.IsNullOrEmpty(name))
            {
                // Upper-casing with the invariant culture keeps the comparison independent of the
                // current culture. Each case label below is the selected field's name in upper
                // case, so every field name is accepted in any mix of cases. Nothing is trimmed,
                // so surrounding whitespace makes the lookup fail.
                switch (name.ToUpperInvariant())
                {
                    // Each case assigns one field and breaks, so exactly one value is chosen per
                    // call and no label shares a body with another. The order of the cases does
                    // not affect the result, because the labels are distinct constants and the
                    // whole string is compared.
                    case "BLUETOOTHBASE":
                        result = BluetoothService.BluetoothBase;

                        break;

                    case "SDPPROTOCOL":
                        result = BluetoothService.SdpProtocol;

                        break;

                    case "UDPPROTOCOL":
                        result = BluetoothService.UdpProtocol;

                        break;

                    case "RFCOMMPROTOCOL":
                        result = BluetoothService.RFCommProtocol;

                        break;

                    case "TCPPROTOCOL":
                        result = BluetoothService.TcpProtocol;

                        break;

                    case "TCSBINPROTOCOL":
                        result = BluetoothService.TcsBinProtocol;

                        break;

                    case "TCSATPROTOCOL":
                        result = BluetoothService.TcsAtProtocol;

                        break;

                    case "ATTPROTOCOL":
                        result = BluetoothService.AttProtocol;

                        break;

                    case "OBEXPROTOCOL":
                        result = BluetoothService.ObexProtocol;

                        break;

                    case "IPPROTOCOL":
                        result = BluetoothService.IPProtocol;

                        break;

                    case "FTPPROTOCOL":
                        result = BluetoothService.FtpProtocol;

                        break;

                    case "HTTPPROTOCOL":
                        result = BluetoothService.HttpProtocol;

                        break;

                    case "WSPPROTOCOL":
                        result = BluetoothService.WspProtocol;

                        break;

                    case "BNEPPROTOCOL":
                        result = BluetoothService.BnepProtocol;

                        break;

                    case "UPNPPROTOCOL":
                        result = BluetoothService.UpnpProtocol;

                        break;

                    case "HIDPPROTOCOL":
                        result = BluetoothService.HidpProtocol;

                        break;

                    // Several labels share a long common prefix, such as the three
                    // HARDCOPY...PROTOCOL names here; matching is on the full string, so a
                    // shortened or partial name is not accepted.
                    case "HARDCOPYCONTROLCHANNELPROTOCOL":
                        result = BluetoothService.HardcopyControlChannelProtocol;

                        break;

                    case "HARDCOPYDATACHANNELPROTOCOL":
                        result = BluetoothService.HardcopyDataChannelProtocol;

                        break;

                    case "HARDCOPYNOTIFICATIONPROTOCOL":
                        result = BluetoothService.HardcopyNotificationProtocol;

                        break;

                    case "AVCTPPROTOCOL":
                        result = BluetoothService.AvctpProtocol;

                        break;

                    case "AVDTPPROTOCOL":
                        result = BluetoothService.AvdtpProtocol;

                        break;

                    case "CMTPPROTOCOL":
                        result = BluetoothService.CmtpProtocol;

                        break;

                    case "UDICPLANEPROTOCOL":
                        result = BluetoothService.UdiCPlaneProtocol;

                        break;

                    case "MCAPCONTROLCHANNELPROTOCOL":
                        result = BluetoothService.McapControlChannelProtocol;

                        break;

                    case "MCAPDATACHANNELPROTOCOL":
                        result = BluetoothService.McapDataChannelProtocol;

                        break;

                    case "L2CAPPROTOCOL":
                        result = BluetoothService.L2CapProtocol;

                        break;

                    // From here on the labels mostly lack the PROTOCOL suffix; a caller passing
                    // "SerialPortProtocol" gets false, because only SERIALPORT exists.
                    case "SERVICEDISCOVERYSERVER":
                        result = BluetoothService.ServiceDiscoveryServer;

                        break;

                    case "BROWSEGROUPDESCRIPTOR":
                        result = BluetoothService.BrowseGroupDescriptor;

                        break;

                    case "PUBLICBROWSEGROUP":
                        result = BluetoothService.PublicBrowseGroup;

                        break;

                    case "SERIALPORT":
                        result = BluetoothService.SerialPort;

                        break;

                    case "LANACCESSUSINGPPP":
                        result = BluetoothService.LanAccessUsingPpp;

                        break;

                    case "DIALUPNETWORKING":
                        result = BluetoothService.DialupNetworking;

                        break;

                    case "IRMCSYNC":
                        result = BluetoothService.IrMCSync;

                        break;

                    case "OBEXOBJECTPUSH":
                        result = BluetoothService.ObexObjectPush;

                        break;

                    case "OBEXFILETRANSFER":
                        result = BluetoothService.ObexFileTransfer;

                        break;

                    case "IRMCSYNCCOMMAND":
                        result = BluetoothService.IrMCSyncCommand;

                        break;

                    // HEADSET, HEADSETAUDIOGATEWAY and HEADSETHEADSET are three separate labels
                    // that yield three separate fields. A name is never widened or narrowed to a
                    // neighbouring one, so the caller must spell out exactly which one it means.
                    case "HEADSET":
                        result = BluetoothService.Headset;

                        break;

                    case "CORDLESSTELEPHONY":
                        result = BluetoothService.CordlessTelephony;

                        break;

                    case "AUDIOSOURCE":
                        result = BluetoothService.AudioSource;

                        break;

                    case "AUDIOSINK":
                        result = BluetoothService.AudioSink;

                        break;

                    case "AVREMOTECONTROLTARGET":
                        result = BluetoothService.AVRemoteControlTarget;

                        break;

                    case "ADVANCEDAUDIODISTRIBUTION":
                        result = BluetoothService.AdvancedAudioDistribution;

                        break;

                    // AVREMOTECONTROL sits between AVREMOTECONTROLTARGET and
                    // AVREMOTECONTROLCONTROLLER; because whole strings are compared, the shorter
                    // name selects only BluetoothService.AVRemoteControl and never one of the
                    // longer variants.
                    case "AVREMOTECONTROL":
                        result = BluetoothService.AVRemoteControl;

                        break;

                    case "AVREMOTECONTROLCONTROLLER":
                        result = BluetoothService.AVRemoteControlController;

                        break;

                    case "INTERCOM":
                        result = BluetoothService.Intercom;

                        break;

                    case "FAX":
                        result = BluetoothService.Fax;

                        break;

                    case "HEADSETAUDIOGATEWAY":
                        result = BluetoothService.HeadsetAudioGateway;

                        break;

                    case "WAP":
                        result = BluetoothService.Wap;

                        break;

                    case "WAPCLIENT":
                        result = BluetoothService.WapClient;

                        break;

                    case "PANU":
                        result = BluetoothService.Panu;

                        break;

                    case "NAP":
                        result = BluetoothService.Nap;

                        break;

                    // Very short labels such as GN, NAP and FAX are accepted as they stand; there
                    // is no minimum length beyond the non-empty check above.
                    case "GN":
                        result = BluetoothService.GN;

                        break;

                    // DIRECTPRINTING and DIRECTPRINTINGREFERENCEOBJECTS are distinct labels far
                    // apart in the switch; their positions have no effect on which one a name
                    // selects.
                    case "DIRECTPRINTING":
                        result = BluetoothService.DirectPrinting;

                        break;

                    case "REFERENCEPRINTING":
                        result = BluetoothService.ReferencePrinting;

                        break;

                    case "IMAGING":
                        result = BluetoothService.Imaging;

                        break;

                    case "IMAGINGRESPONDER":
                        result = BluetoothService.ImagingResponder;

                        break;

                    case "IMAGINGAUTOMATICARCHIVE":
                        result = BluetoothService.ImagingAutomaticArchive;

                        break;

                    case "IMAGINGREFERENCEOBJECTS":
                        result = BluetoothService.ImagingReferenceObjects;

                        break;

                    case "HANDSFREE":
                        result = BluetoothService.Handsfree;

                        break;

                    case "HANDSFREEAUDIOGATEWAY":
                        result = BluetoothService.HandsfreeAudioGateway;

                        break;

                    case "DIRECTPRINTINGREFERENCEOBJECTS":
                        result = BluetoothService.DirectPrintingReferenceObjects;

                        break;

                    case "REFLECTEDUI":
                        result = BluetoothService.ReflectedUI;

                        break;

                    case "BASICPRINTING":
                        result = BluetoothService.BasicPrinting;

                        break;

                    case "PRINTINGSTATUS":
                        result = BluetoothService.PrintingStatus;

                        break;

                    case "HUMANINTERFACEDEVICE":
                        result = BluetoothService.HumanInterfaceDevice;

                        break;

                    // The three HARDCOPYCABLEREPLACEMENT labels differ only by a trailing PRINT or
                    // SCAN; an input that separates those words with a space or an underscore does
                    // not match.
                    case "HARDCOPYCABLEREPLACEMENT":
                        result = BluetoothService.HardcopyCableReplacement;

                        break;

                    case "HARDCOPYCABLEREPLACEMENTPRINT":
                        result = BluetoothService.HardcopyCableReplacementPrint;

                        break;

                    case "HARDCOPYCABLEREPLACEMENTSCAN":
                        result = BluetoothService.HardcopyCableReplacementScan;

                        break;

                    case "COMMONISDNACCESS":
                        result = BluetoothService.CommonIsdnAccess;

                        break;

                    case "VIDEOCONFERENCINGGW":
                        result = BluetoothService.VideoConferencingGW;

                        break;

                    case "UDIMT":
                        result = BluetoothService.UdiMT;

                        break;

                    case "UDITA":
                        result = BluetoothService.UdiTA;

                        break;

                    case "AUDIOVIDEO":
                        result = BluetoothService.AudioVideo;

                        break;

                    case "SIMACCESS":
                        result = BluetoothService.SimAccess;

                        break;

                    // PHONEBOOKACCESSPCE, PHONEBOOKACCESSPSE and PHONEBOOKACCESS each map to their
                    // own field; the suffix is part of the key, not an optional qualifier.
                    case "PHONEBOOKACCESSPCE":
                        result = BluetoothService.PhonebookAccessPce;

                        break;

                    case "PHONEBOOKACCESSPSE":
                        result = BluetoothService.PhonebookAccessPse;

                        break;

                    case "PHONEBOOKACCESS":
                        result = BluetoothService.PhonebookAccess;

                        break;

                    case "HEADSETHEADSET":
                        result = BluetoothService.HeadsetHeadset;

                        break;

                    case "MESSAGEACCESSSERVER":
                        result = BluetoothService.MessageAccessServer;

                        break;

                    case "MESSAGENOTIFICATIONSERVER":
                        result = BluetoothService.MessageNotificationServer;

                        break;

                    case "MESSAGEACCESSPROFILE":
                        result = BluetoothService.MessageAccessProfile;

                        break;

                    // PNPINFORMATION is the upper-case form of PnPInformation; mixed-case field
                    // names like this are why the input is upper-cased rather than compared as
                    // given.
                    case "PNPINFORMATION":
                        result = BluetoothService.PnPInformation;

                        break;

                    case "GENERICNETWORKING":
                        result = BluetoothService.GenericNetworking;

                        break;

                    case "GENERICFILETRANSFER":
                        result = BluetoothService.GenericFileTransfer;

                        break;

                    case "GENERICAUDIO":
                        result = BluetoothService.GenericAudio;

                        break;

                    case "GENERICTELEPHONY":
                        result = BluetoothService.GenericTelephony;

                        break;

                    // UPNP here and UPNPPROTOCOL earlier are separate keys, as are the four UPNPIP
                    // variants that follow. A new name needs a label that collides with no
                    // existing one, since C# rejects duplicate case labels at compile time.
                    case "UPNP":
                        result = BluetoothService.UPnp;

                        break;

                    case "UPNPIP":
                        result = BluetoothService.UPnpIP;

                        break;

                    case "UPNPIPPAN":
                        result = BluetoothService.UPnpIPPan;

                        break;

                    case "UPNPIPLAP":
                        result = BluetoothService.UPnpIPLap;

                        break;

                    case "UPNPIPL2CAP":
                        result = BluetoothService.UPnpIPL2Cap;

                        break;

                    case "VIDEOSOURCE":
                        result = BluetoothService.VideoSource;

                        break;

                    case "VIDEOSINK":
                        result = BluetoothService.VideoSink;

                        break;

                    case "VIDEODISTRIBUTION":
                        result = BluetoothService.VideoDistribution;

                        break;

                    case "HEALTHDEVICE":
                        result = BluetoothService.HealthDevice;

                        break;

                    case "HEALTHDEVICESOURCE":
                        result = BluetoothService.HealthDeviceSource;

                        break;

                    // This is the last label; there is no default branch, so a name that matches
                    // no case leaves result at Guid.Empty and produces false rather than an
                    // exception.
                    case "HEALTHDEVICESINK":
                        result = BluetoothService.HealthDeviceSink;

                        break;
                }
            }

            // True exactly when some case assigned a value other than Guid.Empty, which is how the
            // method reports success without a separate found flag.
            return result != Guid.Empty;
        }
    }
}
