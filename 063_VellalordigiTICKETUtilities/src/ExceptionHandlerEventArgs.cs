namespace Vellalor.digiTICKET.Utilities
{
    using System;
    using Vellalor.digiTICKET.Utilities.Events;

    /// <summary>
    /// Provides arguments for <see cref="ExceptionHandler.ErrorOccurred"/>.
    /// </summary>
    public class ExceptionHandlerEventArgs : ExceptionEventArgs
    {
        /// <summary>
        /// Backer of the <see cref="Handled"/> property.
        /// </summary>
        private bool _Handled;

        /// <summary>
        /// Backer of the <see cref="Importance"/> property.
        /// </summary>
        private ErrorImportance _Importance;

        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> that indicates whether the <see cref="Exception"/> was handled in the
        /// event handler.
        /// </summary>
        public bool Handled
        {
            get
            {
                return _Handled;
            }

            set
            {
                // The only writable member. Subscribers set it to keep ExceptionHandler from
                // showing its own message box; logging has already happened by then.
                _Handled = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="ErrorImportance"/> value indicating how important the exception is for handling.
        /// </summary>
        public ErrorImportance Importance
        {
            get
            {
                return _Importance;
            }

            private set
            {
                _Importance = value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ExceptionHandlerEventArgs"/>.
        /// </summary>
        /// <param name="importance">The <see cref="ErrorImportance"/> of the event.</param>
        /// <param name="error">The <see cref="Exception"/> to send to the event.</param>
        public ExceptionHandlerEventArgs(ErrorImportance importance, Exception error)
            : base(error)
        {
            // Fixed at construction, so every subscriber sees the importance the caller passed to
            // Handle.
            this.Importance = importance;
        }
    }
}
