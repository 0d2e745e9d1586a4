using Vellalor.Activity.Definitions;
using System;

namespace Vellalor.Activity.Instantiables
{

    /// <summary>
    /// An object that may implement a <see cref="Logging.Logger"/> to log application behavior
    /// </summary>
    /// <seealso cref="IJob"/>
    /// <seealso cref="ISequence"/>
    public interface ILoggable : IIdentifiableInstance, ILoggableDef
    {
        /// <summary>
        /// Logs the debug message.
        /// </summary>
        /// <param name="message">The message.</param>
        void LogDebug(string message);

        /// <summary>
        /// Logs that the object is ending its instantiation. Do NOT use this method when an object is
        /// ending abnormally.
        /// </summary>
        void LogEnd();

        /// <summary>
        /// Logs the end of the process.
        /// </summary>
        /// <param name="message">The message.</param>
        void LogEnd(string message);

        /// <summary>
        /// Logs the end of the process with an exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The message.</param>
        void LogEnd(Exception ex, string message);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The message.</param>
        void LogError(Exception ex, string message);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="ex">The exception.</param>
        void LogError(Exception ex);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="message">The message.</param>
        /// <param name="includeInInfo">if set to <c>true</c> [include in information].</param>
        void LogError(Exception ex, string message, bool includeInInfo);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="includeInInfo">if set to <c>true</c> [include in information].</param>
        void LogError(Exception ex, bool includeInInfo);

        /// <summary>
        /// Logs informational data.
        /// </summary>
        /// <param name="message">The message.</param>
        void LogInfo(string message);

        /// <summary>
        /// Logs that the object is beginning its instantiation.
        /// </summary>
        void LogStart();

        /// <summary>
        /// Logs the start of the process.
        /// </summary>
        /// <param name="message">The message.</param>
        void LogStart(string message);
    }
}
