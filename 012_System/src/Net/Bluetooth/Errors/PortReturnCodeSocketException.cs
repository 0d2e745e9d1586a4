/*
 * PortReturnCodeSocketException is a socket exception that carries a PORT_RETURN_CODE together
 * with an error code and a location string, all passed to the generic base. The protected
 * constructor rebuilds the exception during serialization.
 */
using System.Net.Bluetooth.Stacks.Widcomm;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Net.Bluetooth.Errors;

namespace System.Net.Bluetooth.Errors
{
    [Serializable]
    internal class PortReturnCodeSocketException : GenericReturnCodeSocketException<PORT_RETURN_CODE>
    {
        protected PortReturnCodeSocketException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }

        internal PortReturnCodeSocketException(int errorCode, PORT_RETURN_CODE ret, string location)
            : base(errorCode, ret, location)
        {
        }
    }
}
