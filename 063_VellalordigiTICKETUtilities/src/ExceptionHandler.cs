namespace Vellalor.digiTICKET.Utilities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;
    using System.Net;
    using System.Threading;
    using Vellalor.digiTICKET.Utilities.Exceptions;

    /// <summary>
    /// Exception handling helpers.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// Message for network failure. 
        /// </summary>
        private const string NOT_CONNECTED_MESSAGE = "Not connected to network.\r\nPlease verify your network status and try again.";

        /// <summary>
        /// <see cref="ErrorOccurred"/> backer.
        /// </summary>
        private static EventHandler<ExceptionHandlerEventArgs> _ErrorOccurred;

        /// <summary>
        /// Indicates when an exception is being handled.
        /// </summary>
        private static bool _IsHandling;

        #region Events

        /// <summary>
        /// Occurs when an unhandled exception occurs.
        /// </summary>
        public static event EventHandler<ExceptionHandlerEventArgs> ErrorOccurred
        {
            // The combined delegate is stored only if the field still holds the value it was built
            // from; otherwise the loop rebuilds from the newer value, so concurrent subscriptions
            // are not lost.
            add
            {
                EventHandler<ExceptionHandlerEventArgs> originalHandler, handler = _ErrorOccurred;
                do
                {
                    originalHandler = handler;
                    var newHandler = (EventHandler<ExceptionHandlerEventArgs>)Delegate.Combine(originalHandler, value);
                    handler = Interlocked.CompareExchange(ref _ErrorOccurred, newHandler, originalHandler);
                }
                while (handler != originalHandler);
            }

            // Same compare-and-swap loop; removing a handler that was never added leaves the list
            // unchanged.
            remove
            {
                EventHandler<ExceptionHandlerEventArgs> originalHandler, handler = _ErrorOccurred;
                do
                {
                    originalHandler = handler;
                    var newHandler = (EventHandler<ExceptionHandlerEventArgs>)Delegate.Remove(originalHandler, value);
                    handler = Interlocked.CompareExchange(ref _ErrorOccurred, newHandler, originalHandler);
                }
                while (handler != originalHandler);
            }
        }

        #endregion

        #region Exception Type Description

        /// <summary>
        /// Gets a <see cref="Boolean"/> that indicates whether the specified <see cref="Exception"/> is the result of
        /// a connection issue.
        /// </summary>
        /// <param name="error">The <see cref="Exception"/> to evaluate.</param>
        /// <returns><see langword="true"/> if the specified <see cref="Exception"/> is the result of a connection
        /// error; otherwise, <see langword="false"/>.</returns>
        public static bool IsConnectionError(Exception error)
        {
            return error is WebException;
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> that indicates whether the specified <see cref="Exception"/> is the result of
        /// a <see cref="ValidationException"/>.
        /// </summary>
        /// <param name="error">The <see cref="Exception"/> to evaluate.</param>
        /// <returns><see langword="true"/> if the specified <see cref="Exception"/> is the result of a
        /// <see cref="ValidationException"/>; otherwise, <see langword="false"/>.</returns>
        public static bool IsValidationError(Exception error)
        {
            return error is ValidationException;
        }

        #endregion

        #region Exception Creation

        /// <summary>
        /// Gets the <see cref="Exception"/> thrown when there is a failure to connect to the network.
        /// </summary>
        /// <returns>The <see cref="Exception"/> thrown when there is a failure to connect to the network.</returns>
        public static Exception GetNotConnectedError()
        {
            return GetNotConnectedError(null);
        }

        /// <summary>
        /// Gets the <see cref="Exception"/> thrown when there is a failure to connect to the network.
        /// </summary>
        /// <param name="innerException">The innerException to nest into the returned <see cref="Exception"/> (set to
        /// <see langword="null"/> if none exists).</param>
        /// <returns>The <see cref="Exception"/> thrown when there is a failure to connect to the network.</returns>
        public static Exception GetNotConnectedError(Exception innerException)
        {
            // The inner exception keeps only the first 50 characters of the original message, e.g.
            // a 120-character message keeps characters 0 to 49. Math.Min keeps shorter messages
            // whole. The original exception's type and stack trace are not carried over.
            Exception error = innerException != null ?
                new WebException(NOT_CONNECTED_MESSAGE, new Exception(innerException.Message.Substring(0, Math.Min(50, innerException.Message.Length)))) :
                new WebException(NOT_CONNECTED_MESSAGE);

            return error;
        }
        #endregion

        #region Exception Handling

        /// <summary>
        /// Handles an <see cref="Exception"/>. If not handled at a higher-level, it will be handled internally via
        /// messagebox.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> to handle.</param>
        public static void Handle(this Exception exception)
        {
            Handle(exception, ErrorImportance.Normal);
        }

        /// <summary>
        /// Handles an <see cref="Exception"/> by doing nothing if it's not handled at a higher-level.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> to ignore.</param>
        public static void Ignore(Exception exception)
        {
            Handle(exception, ErrorImportance.Ignore);
        }

        /// <summary>
        /// Handles an <see cref="Exception"/> given a specified <see cref="ErrorImportance"/>. If not handled at a
        /// higher-level, it will be handled internally via messagebox.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> to handle.</param>
        /// <param name="importance">A <see cref="ErrorImportance"/> specifying how important the <see cref="Exception"/>
        /// is for handling.</param>
        public static void Handle(this Exception exception, ErrorImportance importance)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // This type is never logged or shown here; it always propagates to the caller.
            if (exception is MatchingProcessExecutingException)
            {
                throw exception;
            }

            // Re-entrancy guard: an exception passed in while another is being handled, such as
            // one raised inside a subscriber, is dropped without being logged or shown. The flag
            // is a plain static field, so calls from other threads during that time are dropped as
            // well.
            if (!_IsHandling)
            {
                _IsHandling = true;
                try
                {
                    // ThreadAbortException is neither logged nor reported.
                    if (!(exception is ThreadAbortException))
                    {
                        // Logging happens before subscribers run, so it still happens when a
                        // subscriber sets Handled. Validation errors and ignored errors go in as
                        // Information, all others as Error.
                        Log.Add(exception, IsValidationError(exception) || importance == ErrorImportance.Ignore
                            ? LogMessageType.Information
                            : LogMessageType.Error);

                        // Subscribers get the first chance. A message box appears only if none of them
                        // set Handled and the importance is not Ignore.
                        if (!OnErrorOccurred(importance, exception))
                        {
                            if (importance != ErrorImportance.Ignore)
                            {
                                // Fatal is tested first, so a fatal validation error gets the critical
                                // "Cannot Continue" box rather than a warning.
                                if (importance == ErrorImportance.Fatal)
                                {
                                    MessageHandler.ShowCritical(
                                        string.Format(CultureInfo.InvariantCulture, "{0}", exception.Message),
                                        "Cannot Continue",
                                        CultureInfo.CurrentCulture);
                                }
                                else if (IsValidationError(exception))
                                {
                                    MessageHandler.ShowWarning(
                                        exception.Message, "Warning",
                                        CultureInfo.CurrentCulture);
                                }
                                else
                                {
                                    MessageHandler.ShowCritical(
                                        string.Format(CultureInfo.InvariantCulture, "Exception: {0}", exception.Message),
                                        "Exception",
                                        CultureInfo.CurrentCulture);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    _IsHandling = false;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="ErrorOccurred"/> event.
        /// </summary>
        /// <param name="importance">The <see cref="ErrorImportance"/> of the event.</param>
        /// <param name="ex">The <see cref="Exception"/> to send to the event.</param>
        /// <returns><see langword="true"/> if the exception was handled by the event invocation list; otherwise
        /// <see langword="false"/>.</returns>
        private static bool OnErrorOccurred(ErrorImportance importance, Exception ex)
        {
            bool handled = false;

            if (_ErrorOccurred != null)
            {
                var e = new ExceptionHandlerEventArgs(importance, ex);
                // The sender is null because the event is static.
                _ErrorOccurred(null, e);

                // Read after every subscriber has run, so the last one to set Handled decides.
                handled = e.Handled;
            }

            return handled;
        }

        /// <summary>
        /// Handles a validation error.
        /// </summary>
        /// <param name="error">The <see cref="Exception"/> to handle.</param>
        /// <returns><see langword="true"/> if the <see cref="Exception"/> is a validation error and was handled;
        /// otherwise, <see langword="false"/>.</returns>
        public static bool TryHandleValidation(Exception error)
        {
            // A null error is not a ValidationException, so this returns false rather than
            // throwing.
            bool isValidationError = error is ValidationException;
            
            if (isValidationError)
            {
                // Handled at Normal importance. True is returned even when the re-entrancy guard
                // drops the call.
                Handle(error);
            }

            return isValidationError;
        }

        /// <summary>
        /// Handles a connection error.
        /// </summary>
        /// <param name="error">The <see cref="Exception"/> to handle.</param>
        /// <returns><see langword="true"/> if the <see cref="Exception"/> is a connection error and was handled;
        /// otherwise, <see langword="false"/>.</returns>
        public static bool TryHandleConnectionError(Exception error)
        {
            // This includes errors created by GetNotConnectedError, which are WebException
            // instances.
            bool isConnectionError = error is WebException;

            if (isConnectionError)
            {
                Handle(error);
            }

            return isConnectionError;
        }

        #endregion
    }
}
