/*
 * Carries a service call's return value or its service exception as a serializable IPC message.
 * ToString shows both under the fixed label IpcRemoteInvokeReturnMessage.
 */
namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents a message containing a value returned by a service.
    /// </summary>
    [Serializable]
    public class IpcServiceInvokeReturnMessage : IpcMessage
    {
        private Object mReturnValue;
        private IpcServiceException mServiceException;

        public Object ReturnValue { get => mReturnValue; set => mReturnValue = value; }

        public IpcServiceException ServiceException { get => mServiceException; set => mServiceException = value; }

        public override String ToString()
        {
            return String.Format("{0}: Returns {1}, Exception = {2}", "IpcRemoteInvokeReturnMessage", ReturnValue, ServiceException);
        }
    }
}
