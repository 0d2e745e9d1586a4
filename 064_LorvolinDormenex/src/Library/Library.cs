using System;
using System.Runtime.InteropServices;

namespace Lorvolin.Dormenex.Library
{
    /// <summary>
    /// Provides properties and functions to determine the current Dormenex.NET library status.
    /// </summary>
    public class Library
    {
        /// <summary>
        /// Build version of this library.
        /// </summary>
        public static string Build
        {
            get { return Version.Build; }
        }

        /// <summary>
        /// Provides the date of the build, when the library was built .
        /// </summary>
        public static string BuildDate
        {
            get { return Version.BuildDate; }
        }

        /// <summary>
        /// Version number of the SDK supported by this library.
        /// </summary>
        public static int SdkVersion
        {
            get { return Version.Sdk; }
        }

        /// <summary>
        /// Model number of the Dormenex.
        /// </summary>
        public static string ModelNumber
        {
            get
            {
                // Only the returned strSize bytes are decoded as UTF-16, in whole characters;
                // trailing zeros are removed from the string.
                byte[] pOutStr = new byte[25];
                int strSize = 25;
                // The result is ignored, so a failure returns an empty string.
                TBLIB_GetModelNumber(pOutStr, 25, ref strSize);
                int len = Math.Min(Math.Max(strSize, 0), pOutStr.Length) & ~1;
                return System.Text.Encoding.Unicode.GetString(pOutStr, 0, len).TrimEnd('\0');
            }
        }

        /// <summary>
        /// <para>
        /// Determines the model number of the Dormenex.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Model number of the Dormenex.
        /// </para>
        /// </returns>
        [DllImport("Dormenex.dll")]
        private static extern int TBLIB_GetModelNumber([MarshalAs(UnmanagedType.LPArray)]byte[] path, int outBufSize, ref int strSize);
    }
}
