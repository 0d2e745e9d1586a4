namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
    /// <summary>
    /// <para>
    /// Fields for elements of a printer configuration.
    /// </para>
    /// </summary>
    public enum PrinterConfigurationField
    {
        /// <summary>
        /// <para>
        /// Printer MAC address.
        /// </para>
        /// </summary>
        MacAddress,

        /// <summary>
        /// <para>
        /// Printer pairing PIN.
        /// </para>
        /// </summary>
        Pin,

        /// <summary>
        /// <para>
        /// Printer channel.
        /// </para>
        /// </summary>
        Channel,

        /// <summary>
        /// <para>
        /// Printer SDP record.
        /// </para>
        /// </summary>
        SdpRecord
    }
}
