namespace Vellalor.Activity.Definitions
{
    /// <summary>
    /// Base definitions for objects that can be logged
    /// </summary>
    /// <seealso cref="Vellalor.Activity.Instantiables.ILoggable"/>
    public abstract class LoggableDef : ILoggableDef
    {
        private string _LoggerName;

        #region Constructors

        /// <summary>
        /// Initialize a new instance of <see cref="LoggableDef"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="loggerName">If null, uses the <see cref="DefaultLoggerName"/>, otherwise it will give preference to this logger</param>
        protected LoggableDef(int id, string name, string loggerName) {
            Id = id;
            Name = name;
            _LoggerName = loggerName;
        }

        #endregion

        #region ILoggableDef Members
        /// <summary>
        /// Gets the id of the current <see cref="Instantiables.ILoggable"/> object
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Gets the default logger name. This is used on logging when overriding logger is not specified.
        /// </summary>
        /// <value>
        /// The default name of the logger.
        /// </value>
        public abstract string DefaultLoggerName { get; }

        /// <summary>
        /// Gets or sets the name of the current <see cref="Logging.Logger"/>. This will override
        /// any default name when performing log operations.
        /// </summary>
        /// <value>
        /// The name of the logger.
        /// </value>
        public string LoggerName { get => !string.IsNullOrEmpty(_LoggerName) ? _LoggerName : DefaultLoggerName; set => _LoggerName = value; }

        /// <summary>
        /// Gets the name of the current <see cref="Instantiables.ILoggable"/> object
        /// </summary>
        public string Name { get; }

        #endregion
    }
}
