/*
 * A serializable IPC message naming the service class, method and argument array for a remote
 * call.
 */
namespace System.Net.Ipc.Messages
{
    [Serializable]
    public class IpcServiceInvokeMessage:IpcMessage
    {
        public string MethodName { get; set; }
        public object[] Parameters { get; set; }
        public string ServiceClassName { get; set; }
        public override string ToString()
        {
            // The parameters are left out of the text, so only the service class and method name
            // appear, as in "Calc.Add(...)".
            return string.Format("IpcRemoteInvokeMessage: {0}.{1}(...)", this.ServiceClassName, this.MethodName);
        }
    }
}
