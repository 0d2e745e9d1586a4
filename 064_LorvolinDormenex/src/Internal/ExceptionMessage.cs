using System;
using System.Text;
using System.Runtime.InteropServices;
using Lorvolin.Dormenex.GPS;

namespace Lorvolin.Dormenex.Internal
{
    /// <summary>
    /// <para>
    /// A class used to generate exceptions with the the messages of corresponding errors.
    /// </para>
    /// </summary>
    class ExceptionMessage
    {
        /// <summary>
        /// <para>
        /// Used internaly to determine the size to store error messages.
        /// </para>
        /// </summary>
        private const int errStringSize = 200;

        /// <summary>
        /// <para>
        /// Used by the generateTbNativeException to determine an error for an exception.
        /// </para>
        /// </summary>
        /// <param name="OutBuf">
        /// <para>
        /// Error string or null if no error.
        /// </para>
        /// </param>
        /// <param name="OutBufSize">
        /// <para>
        /// Error string buffer size in bytes or 0 if no error.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns 0 for success, anything else and an error has been generated.
        /// </para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBAPI_GetLastError(System.Text.StringBuilder OutBuf, ref int OutBufSize);

        /// <summary>
        /// <para>
        /// Based on the enumeration values retrieved from the SDK, this function generate corresponding .NET exceptions.
        /// </para>
        /// </summary>
        /// <param name="iErrorCode">
        /// <para>
        /// Error code from an enumerator, namely TBerr, if error is a zero value then no error is generated.
        /// </para>
        /// </param>
        public static void generateTbNativeException(int iErrorCode)
        {
            // Zero means success, so no native error text is read.
            if (iErrorCode == 0)
            {
                return;
            }

            // The native call fills this buffer and may rewrite errsize with the length it used.
            StringBuilder errormsg = new StringBuilder(errStringSize);
            int errsize = errStringSize;
            // The return value is ignored; if the lookup fails the message may be empty, yet the
            // exception is still thrown.
            TBAPI_GetLastError(errormsg, ref errsize);

            // Codes not listed here fall through and throw nothing, so callers carry on as if the
            // call had worked.
            switch (iErrorCode)
            {
                case (int)TBerr.TBERR_BUFFER_OVERFLOW:
                    throw new OverflowException(errormsg.ToString());
                case (int)TBerr.TBERR_INTERNAL_ERROR:
                    throw new ApplicationException(errormsg.ToString());
                case (int)TBerr.TBERR_INVALID_ARGUMENT:
                    throw new ArgumentException(errormsg.ToString());
                case (int)TBerr.TBERR_INVALID_STATE:
                    throw new InvalidOperationException(errormsg.ToString());
                case (int)TBerr.TBERR_IO_ERROR:
                    throw new System.IO.IOException(errormsg.ToString());
                case (int)TBerr.TBERR_OP_UNSUPPORTED:
                    throw new NotSupportedException(errormsg.ToString());
            }
        }

        /// <summary>
        /// <para>
        /// Generates an exception from an error code with the given message.
        /// If Success or an unknown code, no error is thrown.
        /// </para>
        /// </summary>
        /// <param name="iErrorCode">
        /// <para>
        /// Error code.
        /// </para>
        /// </param>
        /// <param name="sErrorMsg">
        /// <para>
        /// Exception message.
        /// </para>
        /// </param>
        public static void generateTbMsgException(int iErrorCode, string sErrorMsg)
        {
            // Same mapping as generateTbNativeException, but with the caller's message instead of
            // the native error text.
            switch (iErrorCode)
            {
                // Success and any code not listed return without throwing.
                case (int)TBerr.TBERR_SUCCESS:
                    break;
                case (int)TBerr.TBERR_BUFFER_OVERFLOW:
                    throw new OverflowException(sErrorMsg);
                case (int)TBerr.TBERR_INTERNAL_ERROR:
                    throw new ApplicationException(sErrorMsg);
                case (int)TBerr.TBERR_INVALID_ARGUMENT:
                    throw new ArgumentException(sErrorMsg);
                case (int)TBerr.TBERR_INVALID_STATE:
                    throw new InvalidOperationException(sErrorMsg);
                case (int)TBerr.TBERR_IO_ERROR:
                    throw new System.IO.IOException(sErrorMsg);
                case (int)TBerr.TBERR_OP_UNSUPPORTED:
                    throw new NotSupportedException(sErrorMsg);
            }
        }
    }
}
