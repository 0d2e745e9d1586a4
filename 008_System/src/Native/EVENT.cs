namespace System.Native
{
    // Moved out of Win32.OS_VERSION.cs, which can't come in whole.
    public static partial class Win32
    {
        /// <summary>
        /// Codes passed to the native event call; their numbers must stay as written.
        /// </summary>
        private enum EVENT : uint
            {
            PULSE = 1,
            RESET = 2,
            SET = 3
            }
    }
}
