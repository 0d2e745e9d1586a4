using System.IO;

namespace System.Net.Ipc
{
    /// <summary>
    /// Describes a service reachable over IPC.
    /// </summary>
    public interface IServiceDescriptor
    {
        /// <summary>
        /// End point at which the described service can be reached.
        /// </summary>
        EndPoint EndPoint { get; }

        FileInfo File { get; }

        Guid Id { get; }

        String Name { get; }

        String Protocol { get; }

        /// <summary>
        /// Reloads the descriptor values from their source.
        /// </summary>
        void Refresh();
    }
}
