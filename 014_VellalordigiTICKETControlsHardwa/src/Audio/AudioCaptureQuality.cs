namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
    /// <summary>
    /// An enumeration of audio capture qualities.
    /// </summary>
    public enum AudioCaptureQuality
    {
        /// <summary>
        /// Low quality.
        /// </summary>
        Low,

        /// <summary>
        /// Medium quality.
        /// </summary>
        Medium,

        /// <summary>
        /// High quality.
        /// </summary>
        High,
    }
}
