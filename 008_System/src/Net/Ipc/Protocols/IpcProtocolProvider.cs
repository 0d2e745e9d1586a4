/*
 * Supplies IPC protocol objects: each CreateProtocol call returns a new XmlSerializationProtocol,
 * and Default exposes one shared provider created when the class initializes.
 */
namespace System.Net.Ipc.Protocols
{
    public class IpcProtocolProvider : IIpcProtocolProvider
    {
        // Member
        private static IpcProtocolProvider _Default = new IpcProtocolProvider();


        // Methods (Public)
        public IIpcProtocol CreateProtocol()
        {
            return new XmlSerializationProtocol();
        }


        // Properties (Public)
        public static IpcProtocolProvider Default
        {
            get
            {
                return _Default;
            }
        }
    }
}
