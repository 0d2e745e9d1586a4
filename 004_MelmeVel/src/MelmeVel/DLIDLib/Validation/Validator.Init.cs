namespace MelmeVel.DLIDLib.Validation
{
    public sealed partial class Validator
    {
        /// <summary>
        /// Runs the static constructor, which reads the licence's validation features.
        /// </summary>
        internal static void EnsureInitialization()
        {
        }
    }
}
