namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Messages of the code contracts in this library.
    /// </summary>
    internal static class ErrorString
    {
        public const string CheckCurrentThreadExistence = "The value is read back on the thread that owns the control";
    }
}
