using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
    public static partial class Win32
    {
        #region IsDBCSLeadByte

        /// <summary>
        /// The IsDBCSLeadByte function determines whether the specified character is a lead byte in the system default Windows ANSI code page (The ANSI code page that the system uses by default.).
        /// </summary>
        /// <param name="value">The character to be tested.</param>
        /// <returns>Returns true if the character is a lead byte; otherwise, false.</returns>
        public static bool IsDBCSLeadByte(byte value)
        {
            // Allow external failures
            var retVal = IsDBCSLeadByte_(value);

            // This check should never fail since no invalid arguments can be supplied.
            MustEqual<int>(Marshal.GetLastWin32Error(), 0);

            return retVal;
        }

        #endregion IsDBCSLeadByte

        #region IsDBCSLeadByteEx

        /// <summary>
        /// The IsDBCSLeadByteEx function determines whether the specified character is a lead byte in the Windows ANSI code page (The ANSI code page specified.).
        /// </summary>
        /// <param name="codePage">The Windows ANSI code page. This parameter can be the IDs of code pages guaranteed to be installed on the system, as shown in the following table.</param>
        /// <param name="value">The character to be tested.</param>
        /// <returns>Returns true if the character is a lead byte; otherwise, false.</returns>
        public static bool IsDBCSLeadByteEx(uint codePage, byte value)
        {
            var retVal = IsDBCSLeadByteEx_(codePage, value);

            // This check should never fail since no invalid arguments can be supplied.
            MustEqual<int>(Marshal.GetLastWin32Error(), 0);

            return retVal;
        }

        #endregion IsDBCSLeadByteEx

        #region IsUnicode

        internal static bool IsUnicode(byte[] value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }

            // An empty, one-byte or odd-length buffer cannot hold UTF-16 text, so it is never
            // treated as Unicode.
            if (value.Length <= 1 || (value.Length % 2) != 0)
            {
                return false;
            }

            if (value.Any((x) => x > 127))
            {
                // Any byte greater than 127 means the text is not ASCII and is definitely Unicode encoded.
                return true;
            }

            bool retVal = true;

            // Start at index 1, we don't need to check index 0 for being null since we want true already.
            for (int i = 1; i < value.Length; i += 2)
            {
                if (value[i] != 0)
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        #endregion IsUnicode

        #region MultiByteToWideChar

        public static string MultiByteToWideChar(uint codePage, byte[] value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }

            return MultiByteToWideChar(codePage, 0, value, value.Length);
        }

        private static string MultiByteToWideChar(uint codePage, uint flags, byte[] value, int valueLength)
        {
            if (value == null) { throw new ArgumentNullException("value"); }

            if (valueLength == 0) { return string.Empty; }

            // The size query and the conversion below both use the given input length.
            int resultSize = MustNotEqual<int>(MultiByteToWideChar(codePage, flags, value, valueLength, null, 0), 0);

            var retVal = new StringBuilder(resultSize);

            MustNotEqual<int>(MultiByteToWideChar(codePage, flags, value, valueLength, retVal, resultSize), 0);

            return retVal.ToString();
        }

        #endregion MultiByteToWideChar

        #region TranslateCharsetInfo

        /// <summary>
        /// The TranslateCharsetInfo function translates character set information and sets all members of a destination structure to appropriate values.
        /// </summary>
        /// <param name="src">
        /// <para>Pointer to the source value. </para>
        /// <list type="table">
        ///     <item>
        ///         <term>TCI_SRCCHARSET</term>
        ///         <description>The source is a character set value.</description>
        ///     </item>
        ///     <item>
        ///         <term>TCI_SRCCODEPAGE</term>
        ///         <description>The source is a code page value.</description>
        ///     </item>
        ///     <item>
        ///         <term>TCI_SRCFONTSIG</term>
        ///         <description>The source is font signature information.</description>
        ///     </item>
        /// </list>
        /// </param>
        /// <param name="characterSetInfo">
        /// Pointer to a CHARSETINFO structure that receives the character set information.
        /// </param>
        /// <param name="flags">
        /// <para>Flag specifying the meaning of the <paramref name="src"/> parameter.</para>
        /// <para>
        /// This parameter can be one of the values described in the <see cref="Win32.TCI"/> description.
        /// </para>
        /// </param>
        /// <returns>Returns <c>true</c> if the function succeeds, otherwise <c>false</c>.</returns>
        public static bool TranslateCharsetInfo(ref uint src, out CHARSETINFO characterSetInfo, TCI flags)
        {
            return TranslateCharsetInfo_(ref src, out characterSetInfo, flags);
        }

        #endregion TranslateCharsetInfo

        #region WideCharToMultiByte

        public static int WideCharToMultiByte(int codePage, int flags, string value, int valueLength, byte[] result, int resultSize, SafeHandle defaultChar, SafeHandle defaultUsed)
        {
            if (result == null) { throw new ArgumentNullException("result"); }

            // A null defaultChar or defaultUsed becomes a zero pointer, so the native call uses
            // its own default character and does not report whether it was used.
            return WideCharToMultiByte(codePage, flags, value, valueLength, result, resultSize, GetHandleOrZero(defaultChar), GetHandleOrZero(defaultUsed));
        }

        #endregion WideCharToMultiByte
    }
}
