namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning
{
    using System;
    using Utilities.Attributes;

    /// <summary>
    /// Valid when a serial port is configured for the split-port eSeek reader.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class IseSeekSplitPortScannerAttribute : IsValidAttribute
    {
        public override bool IsValid
        {
            get { return !string.IsNullOrEmpty(ConfiguredPortName); }
        }

        internal static string ConfiguredPortName
        {
            get { return Configuration.Current.Laptop.Hardware.Scanning.SerialPorts.PortName; }
        }
    }
}
