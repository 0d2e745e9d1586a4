using System;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// Lets a running object be told apart from other runs of the same definition, which share Id
    /// and Name.
    /// </summary>
    public interface IIdentifiableInstance
    {
        /// <summary>
        /// Gets the instance identifier of this instance.
        /// </summary>
        /// <value>
        /// The instance identifier.
        /// </value>
        Guid InstanceIdentifier { get; }
    }
}
