namespace Vellalor.digiTICKET.Utilities.Reflection
{
    /// <summary>
    /// Lets a loader skip assemblies that do not suit the device it is running on.
    /// </summary>
    public interface IAssemblyDeviceSpecific
    {
        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Reflection.Assembly"/> at hand is applicable/compatible with the current operating device.
        /// </summary>
        bool IsApplicable { get; }
    }
}
