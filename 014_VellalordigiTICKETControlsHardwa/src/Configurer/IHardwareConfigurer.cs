namespace Vellalor.digiTICKET.Controls.Hardware.Configurer
{
    /// <summary>
    /// Provides an interface for a hardware configurer.
    /// </summary>
    /// <typeparam name="TInput">The type of the input.</typeparam>
    public interface IHardwareConfigurer<in TInput>
    {
        /// <summary>
        /// Attempts to configure the device. Returns true if the configuration 
        /// is attempted, false if not attempted.
        /// </summary>
        /// <param name="value">The value to use to configure the device.</param>
        /// <returns>
        /// True if the configuration is attempted, false if not attempted.
        /// </returns>
        bool TryConfigure(TInput value);
    }
}
