namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    /// <summary>
    /// Used to inject attributed of web controller into model converter in order to perform 
    /// complex binding/validation dynamically.
    /// </summary>
    public interface IAdditionalContext<T>
    {
        /// <summary>
        /// Settable so the context can be assigned after the converter is built.
        /// </summary>
        T AdditionalContext { get; set; }
    }
}
