/*
 * Socket exception that carries an SPP_CLIENT_RETURN_CODE from the Widcomm stack along with the
 * error code and location. Both constructors only forward to the generic base, and the protected
 * one serves deserialization.
 */
using System.Runtime;
using System.Runtime.Serialization;

using System.Net.Bluetooth.Stacks.Widcomm;

namespace System.Net.Bluetooth.Errors
{
    [Serializable]
    internal class SerialPortClientReturnCodeSocketException : GenericReturnCodeSocketException<SPP_CLIENT_RETURN_CODE>
    {
        #region Constructors

        protected SerialPortClientReturnCodeSocketException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        internal SerialPortClientReturnCodeSocketException(int errorCode, SPP_CLIENT_RETURN_CODE ret, string location)
            : base(errorCode, ret, location)
        { }
        #endregion
    }
}
