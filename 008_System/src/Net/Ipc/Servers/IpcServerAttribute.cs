/*
 * Marks a class or interface with a service identifier and version parsed from strings; the
 * constructor throws if either string is not a valid Guid or Version.
 */
namespace System.Net.Ipc.Servers
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class IpcServerAttribute : Attribute
    {
        public Guid ServiceId { get; private set; }
        public Version Version { get; private set; }

        public IpcServerAttribute(string serviceId, string version)
        {
            this.ServiceId = new Guid(serviceId);
            this.Version = new Version(version);
        }
    }
}
