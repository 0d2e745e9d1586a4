namespace Vellalor.digiTICKET.Utilities.Events
{
    using System;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// Specifies an <see cref="Exception"/>.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Backer for the <see cref="Error"/> property.
        /// </summary>
        private Exception _Error;

        /// <summary>
        /// Gets the <see cref="Exception"/> being transfered with this <see cref="ExceptionEventArgs"/>.
        /// </summary>
        public Exception Error
        {
            get
            {
                return _Error;
            }

            private set
            {
                _Error = value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ExceptionEventArgs"/>.
        /// </summary>
        /// <param name="error">An <see cref="Exception"/>.</param>
        public ExceptionEventArgs([CanBeNull] Exception error)
        {
            // May be null. The private setter keeps Error fixed once the arguments reach
            // subscribers.
            this.Error = error;
        }
    }
}
