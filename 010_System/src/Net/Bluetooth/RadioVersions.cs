using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// Fixed record of a radio's LMP version, subversion, supported features and manufacturer, all
    /// set only in the constructor.
    /// </summary>
    public sealed class RadioVersions
    {
        public RadioVersions(LMP_VERSION lmpVersion, ushort lmpSubversion, LMP_FEATURES lmpSupportedFeatures, BTH_MANUFACTURER mfg)
        {
            LmpVersion = lmpVersion;
            LmpSubversion = lmpSubversion;
            LmpSupportedFeatures = lmpSupportedFeatures;
            Manufacturer = mfg;
        }

        public ushort LmpSubversion { get; private set; }

        public LMP_FEATURES LmpSupportedFeatures { get; private set; }

        public LMP_VERSION LmpVersion { get; private set; }

        public BTH_MANUFACTURER Manufacturer { get; private set; }
    }
}
