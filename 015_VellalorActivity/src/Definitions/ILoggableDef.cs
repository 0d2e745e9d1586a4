namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// LoggableDef implements LoggerName so that it never comes back null or empty while
    /// DefaultLoggerName does not.
    /// </summary>
    public interface ILoggableDef
    {
        /// <summary>
        /// Gets the id assoicated with the current <see cref="Instantiables.ILoggable"/> object
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the name of the current <see cref="Logging.Logger"/> to implement
        /// </summary>
        /// <value>
        /// The name of the logger.
        /// </value>
        string LoggerName { get; }

        /// <summary>
        /// Gets the name associated with the current <see cref="Instantiables.ILoggable"/> object
        /// </summary>
        string Name { get; }
    }
}
