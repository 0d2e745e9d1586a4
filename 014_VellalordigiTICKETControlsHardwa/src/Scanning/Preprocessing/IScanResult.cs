namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    /// <summary>
    /// Provides an interface for a scan result.
    /// </summary>
    public interface IScanResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is a command.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a command; otherwise, <c>false</c>.
        /// </value>
        bool IsCommand { get; set; }

        /// <summary>
        /// Gets or sets the result bytes.
        /// </summary>
        /// <value>
        /// The result bytes.
        /// </value>
        byte[] ResultBytes { get; set; }
    }
}
