using Vellalor.Activity.Repositories;

namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines the properties of a <see cref="IRepository"/>'s <see cref="RepositoryItem"/>
    /// </summary>
    public interface IRepositoryItemDef
    {
        /// <summary>
        /// Gets the actual key to the <see cref="IRepository"/>'s <see cref="RepositoryItem"/>
        /// </summary>
        string ActualKey { get; }
        /// <summary>
        /// Gets a value indicating whether the associated <see cref="RepositoryItem"/> is an output of the current <see cref="IJobDef"/>
        /// </summary>
        bool IsJobOutput { get; }
        /// <summary>
        /// Gets a value indicating whether the associated <see cref="RepositoryItem"/> is required to implement the current <see cref="IJobDef"/>
        /// </summary>
        bool IsRequired { get; }
        /// <summary>
        /// Gets a value indicating whether the associated <see cref="RepositoryItem"/> is required to be unique in its <see cref="IRepository"/>
        /// </summary>
        bool MakeUnique { get; }
        /// <summary>
        /// Gets the name of the current <see cref="IRepositoryItemDef"/>
        /// </summary>
        string Name { get; }
    }
}
