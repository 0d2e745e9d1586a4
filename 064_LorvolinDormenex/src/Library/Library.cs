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
                // 25 bytes decoded as UTF-16 give 12 characters plus one odd byte; trailing zeros
                // stay in the string.
                byte[] pOutStr = new byte[25];
                int strSize = 25;
                // The result and the returned strSize are ignored, so a failure returns a string
                // of zero characters.
                TBLIB_GetModelNumber(pOutStr, 25, ref strSize);
                return System.Text.Encoding.Unicode.GetString(pOutStr);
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
