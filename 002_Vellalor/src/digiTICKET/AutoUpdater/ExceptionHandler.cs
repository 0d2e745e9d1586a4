#region Imported modules

using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Net;

using Vellalor.digiTICKET.AutoUpdater.Utils;

using Debug = System.Diagnostics.Debug;
using ThreadAbortException = System.Threading.ThreadAbortException;
using WebException = System.Net.WebException;

#endregion // Imported modules

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// A static class that handles exceptions.
  /// </summary>
  public static class ExceptionHandler
  {
    #region Constant and static fields

    /// <summary>
    /// The offline message.
    /// </summary>
    private const string NOT_CONNECTED_MESSAGE = "Not connected to network.\r\nPlease verify your network status and try again.";

    /// <summary>
    /// A value indicating whether the exception handler is busy handling an exception.
    /// </summary>
    private static bool _IsHandling;

    #endregion // Constant and static fields
    #region Public static methods

    /// <summary>
    /// Gets the not connected error.
    /// </summary>
    /// <returns>An exception object.</returns>
    public static Exception GetNotConnectedError()
    {
      return ExceptionHandler.GetNotConnectedError(null);
    }

    /// <summary>
    /// Gets the not connected error.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    /// <returns>An exception object.</returns>
    public static Exception GetNotConnectedError(Exception innerException)
    {
      // A non-null inner exception is replaced by a new plain Exception holding at most the first
      // 50 characters of its message, so its type and stack trace are dropped; a null inner
      // exception stays null.
      return new WebException(ExceptionHandler.NOT_CONNECTED_MESSAGE, innerException != null ? new Exception(innerException.Message.Substring(0, Math.Min(50, innerException.Message.Length))) : innerException);
    }

    /// <summary>
    /// Handles the specified exception.
    /// </summary>
    /// <param name="exception">The exception to handle.</param>
    public static void Handle(Exception exception)
    {
      ExceptionHandler.Handle(exception, ErrorImportance.Normal);
    }

    /// <summary>
    /// Handles the specified exception.
    /// </summary>
    /// <param name="exception">The exception to handle.</param>
    /// <param name="importance">The importance.</param>
    public static void Handle(Exception exception, ErrorImportance importance)
    {
      if (exception == null) throw new ArgumentNullException("exception");
      // Rethrown rather than logged or shown, so this exception type always reaches the caller
      // even while another exception is being handled.
      if (exception is MatchingProcessExecutingException) throw exception;
      // Do not allow re-entrant calls.
      if (!ExceptionHandler._IsHandling)
      {
        ExceptionHandler._IsHandling = true;
        try
        {
          if (!(exception is ThreadAbortException))
          {
            // Critical importance and validation errors are logged as errors; everything else, Fatal
            // included, is logged at debug level.
            Log.Add(exception, importance == ErrorImportance.Critical || ExceptionHandler.IsValidationError(exception) ? LogMessageType.Error : LogMessageType.Debug);
            // The first operand is always true, so only Ignore keeps the error out of a message box.
            if (!false && importance != ErrorImportance.Ignore)
            {
              if (importance == ErrorImportance.Fatal)
              {
                MessageHandler.ShowCritical(string.Format(CultureInfo.InvariantCulture, "Exception: {0}", exception.Message), "Cannot Continue", CultureInfo.CurrentCulture);
              }
              else if (ExceptionHandler.IsValidationError(exception))
              {
                // A validation error shows its own message as a warning, without the "Exception:"
                // prefix.
                MessageHandler.ShowWarning(exception.Message, "Warning");
              }
              else
              {
                MessageHandler.ShowCritical(string.Format(CultureInfo.InvariantCulture, "Exception: {0}", exception.Message), "Exception", CultureInfo.CurrentCulture);
              }
            }
          }
        }
        finally
        {
          ExceptionHandler._IsHandling = false;
        }
      }
    }

    /// <summary>
    /// Determines whether the specified error is a connection error.
    /// </summary>
    /// <param name="error">The error.</param>
    /// <returns></returns>
    public static bool IsConnectionError(Exception error)
    {
      return error is WebException;
    }

    /// <summary>
    /// Determines whether the specified error is a validation error.
    /// </summary>
    /// <param name="error">The error.</param>
    /// <returns></returns>
    public static bool IsValidationError(Exception error)
    {
      return error is ValidationException;
    }

    #endregion // Public static methods
  }
}
