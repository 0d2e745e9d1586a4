namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning.Commands
{
    /// <summary>
    /// The SpeakerVolume setter maps each value to its own command; any other value throws.
    /// </summary>
    internal enum SpeakerVolume
    {
        #region Values

        /// <summary>
        /// Off
        /// </summary>
        Off = 0,

        /// <summary>
        /// Low
        /// </summary>
        Low = 1,

        /// <summary>
        /// Med
        /// </summary>
        Medium = 2,

        /// <summary>
        /// High
        /// </summary>
        High = 3,

        #endregion Values

        // Off, Low, Med, High
    }
}
