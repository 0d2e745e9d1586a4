namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Defines a <see cref="IJobDef"/>'s target environment
    /// </summary>
    /// <seealso cref="CustomerEnvironmentDef"/>
    /// <seealso cref="Instantiables.Job"/>
    /// <seealso cref="Instantiables.IJob"/>
    public interface ICustomerEnvironmentDef
    {
        /// <summary>
        /// Gets the environment the job is to run in
        /// </summary>
        string Environment { get; }

        /// <summary>
        /// Gets the customer name the job is to run against
        /// </summary>
        string Name { get; }
    }
}
