/*
 * Marks an IPC service class or interface with its id and version.
 */
namespace System.Net.Ipc.Servers
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class IpcServerAttribute : Attribute
    {
        /// <summary>
        /// Both strings are parsed here, so a malformed GUID or version string throws when the
        /// attribute is instantiated.
        /// </summary>
        public IpcServerAttribute(string serviceId, string version)
        {
            this.ServiceId = new Guid(serviceId);
            this.Version = new Version(version);
        }
        public Guid ServiceId { get; private set; }
        public Version Version { get; private set; }

    }
}
