namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Describes an output transformer that needs to be initialized.
    /// </summary>
    public interface IInitializableTransformer
    {
        /// <summary>
        /// Determines if the output transformer is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the output transformer.
        /// </summary>
        void Initialize();
    }
}
