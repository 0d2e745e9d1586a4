using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Concurrent;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.AutoUpdater.Utils;
using Vellalor.digiTICKET.AutoUpdater.Properties;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.AutoUpdater
{
    /// <summary>
    /// Represents a static class for logging.
    /// </summary>
    public static class Log
    {
        #region Constants

        /// <summary>
        /// Roll-over size in bytes: once a day's file exceeds 100,000 bytes, later writes go to a
        /// file whose name also carries the time.
        /// </summary>
        private const Int32 MAX_LOG_FILE_LENGTH = (100 * 1000); // Maximum size in bytes for a log before moving to a new log file

        /// <summary>
        /// Only the date prefix is used, to tell whether the current file belongs to today; it is
        /// not a file name.
        /// </summary>
        private const String NAME_SHORT_FORMAT = "Log{0:yyyy-MM-dd}(AU)";
        private const String NAME_LONG_FORMAT = "Log{0:yyyy-MM-dd}(AU)({0:HH-mm-ss})";
        private const String LOG_FILE_NAME_SHORT_FORMAT = "Log{0:yyyy-MM-dd}(AU).txt";
        private const String EXCEPTION_LOG_FILE_NAME_SHORT_FORMAT = "Log{0:yyyy-MM-dd}(AU).exception.txt";
        private const String LOG_FILE_NAME_LONG_FORMAT = "Log{0:yyyy-MM-dd}(AU)({0:HH-mm-ss}).txt";
        private const String EXCEPTION_LOG_FILE_NAME_LONG_FORMAT = "Log{0:yyyy-MM-dd}(AU)({0:HH-mm-ss}).exception.txt";

        #endregion

        #region Fields

        /// <summary>
        /// A plain Queue shared across threads. The interlocked count below decides which caller
        /// drains it.
        /// </summary>
        private static Queue<String> _NonLazyMessageQueue = new Queue<String>();
        private static Int32 _NonLazyMessageQueueCount = 0;
        private static readonly Object _ExceptionLogLock = new Object();

        private static FileInfo _ExceptionLogFile = new FileInfo(Path.Combine(AppConfig.LogPath, String.Format(EXCEPTION_LOG_FILE_NAME_SHORT_FORMAT, DateTime.Now)));
        private static DateTime _LastLogDate = DateTime.Now;
        private static FileInfo _LogFile = new FileInfo(Path.Combine(AppConfig.LogPath, String.Format(LOG_FILE_NAME_SHORT_FORMAT, DateTime.Now)));
        private static readonly Encoding _DefaultEncoding = new UTF8Encoding(false);

        private static String _LastLogMessage;
        private static ConcurrentDictionary<Int32, Stream> _ThreadMessageStreams = new ConcurrentDictionary<Int32, Stream>();
        private static SafeTimer _LogTimer = new SafeTimer(OnLogTimerAlert);
        /// <summary>
        /// Holds 1 when the timer is running, 0 otherwise. It is read and cleared only through
        /// Interlocked.
        /// </summary>
        private static Int32 _LogTimerIsRunning = 0; // 1 = True;
        private static Int32 _MessageLoopThreadId = 0;

        #endregion

        #region Properties

        private static FileInfo ExceptionLogFile
        {
            get
            {
                // Re-evaluated on every access, so each write picks up a change of date or the
                // size roll-over.
                GetLogFileName(ref _ExceptionLogFile, EXCEPTION_LOG_FILE_NAME_SHORT_FORMAT, EXCEPTION_LOG_FILE_NAME_LONG_FORMAT);
                return _ExceptionLogFile;
            }
        }

        private static FileInfo LogFile
        {
            get
            {
                GetLogFileName(ref _LogFile, LOG_FILE_NAME_SHORT_FORMAT, LOG_FILE_NAME_LONG_FORMAT);
                return _LogFile;
            }
        }

        #endregion

        #region Methods

        private static void GetLogFileName(ref FileInfo currentLogFile, String shortFormat, String longFormat)
        {
            if (!Directory.Exists(Vellalor.digiTICKET.AutoUpdater.AppConfig.LogPath))
                Directory.CreateDirectory(Vellalor.digiTICKET.AutoUpdater.AppConfig.LogPath);

            // A new day, detected by the name prefix, resets to the short daily name even if a
            // timed file was in use.
            if (!currentLogFile.Name.StartsWith(String.Format(NAME_SHORT_FORMAT, DateTime.Now), StringComparison.OrdinalIgnoreCase))
                currentLogFile = new FileInfo(Path.Combine(AppConfig.LogPath, String.Format(shortFormat, DateTime.Now)));
            
            // Refresh is needed because FileInfo caches Exists and Length from when it was
            // created.
            currentLogFile.Refresh();

            if (currentLogFile.Exists && currentLogFile.Length > MAX_LOG_FILE_LENGTH)
            {
                // The roll-over name has one-second resolution, so two roll-overs within the same
                // second reuse one name.
                currentLogFile = new FileInfo(Path.Combine(AppConfig.LogPath, String.Format(longFormat, DateTime.Now)));
            }
        }

        /// <summary>
        /// Adds a message to the log.
        /// </summary>
        /// <param name="message">The message to add.</param>
        public static void Add(String message, LogMessageType messageType)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, message, DateTime.Now, null, messageType);
        }

        /// <summary>
        /// Adds a message to the log.
        /// </summary>
        /// <param name="message">The message to add.</param>
        public static void Add(String message, LogMessageType messageType, String callingMethod)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, message, DateTime.Now, callingMethod, messageType);
        }

        /// <summary>
        /// Adds the passed <see cref="Exception"/> to the log using the <see cref="Exception"/>'s message.
        /// </summary>
        /// <param name="ex">The <see cref="Exception"/> to add.</param>
        public static void Add(Exception ex)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, GetExceptionMessage(ex), DateTime.Now, null, LogMessageType.Error);
        }

        /// <summary>
        /// Adds the passed <see cref="Exception"/> to the log using the <see cref="Exception"/>'s message.
        /// </summary>
        /// <param name="ex">The <see cref="Exception"/> to add.</param>
        public static void Add(Exception ex, LogMessageType messageType)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, GetExceptionMessage(ex), DateTime.Now, null, messageType);
        }

        /// <summary>
        /// Adds the passed <see cref="Exception"/> and message to the log.
        /// </summary>
        /// <param name="ex">The <see cref="Exception"/> to add.</param>
        /// <param name="message">The message to add.</param>
        public static void Add(Exception ex, String message)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, FormatErrorMessage(ex, message), DateTime.Now, null, LogMessageType.Error);
        }

        /// <summary>
        /// Adds the passed <see cref="Exception"/> and message to the log.
        /// </summary>
        /// <param name="ex">The <see cref="Exception"/> to add.</param>
        /// <param name="message">The message to add.</param>
        public static void Add(Exception ex, String message, LogMessageType messageType)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, FormatErrorMessage(ex, message), DateTime.Now, null, messageType);
        }

        internal static void Add(String message, DateTime timestamp, String callingMethod, LogMessageType messageType)
        {
            AddImpl(Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name, message, timestamp, callingMethod, messageType);
        }

        /// <summary>
        /// The thread name is known only for the calling thread; a different threadId is logged
        /// without a name.
        /// </summary>
        internal static void Add(Int32 threadId, String message, DateTime timestamp, String callingMethod, LogMessageType messageType)
        {
            String threadName = threadId == Thread.CurrentThread.ManagedThreadId ? Thread.CurrentThread.Name : null;
            AddImpl(threadId, threadName, message, timestamp, callingMethod, messageType);
        }

        /// <summary>
        /// Writes a line to the log using the client's current culture and no-caching for this message,
        /// in order to ease debugging.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        public static void AddDebug(String format, params Object[] args)
        {
            AddDebug(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Writes a line to the log using the client's specified culture and no-caching for this message, in
        /// order to ease debugging.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        public static void AddDebug(IFormatProvider provider, String format, params Object[] args)
        {
            Add(string.Format(provider, format, args), DateTime.Now, null, LogMessageType.Debug);
        }

        internal static void AddImpl(Int32 threadId, String threadName, String message, DateTime timestamp, String callingMethod, LogMessageType messageType)
        {
            // A message identical to the previous one is dropped unless more than 5 minutes have
            // passed since the last write. The check covers every message type, errors included.
            if (_LastLogMessage != message || (DateTime.Now - _LastLogDate).TotalMinutes > 5)
            {
                // Example line: "14:03:07.2 'Started' Main". An empty callingMethod leaves a
                // trailing space.
                String logMessage = String.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.f} '{1}' {2}\r\n", timestamp, message, callingMethod ?? String.Empty);

                if (messageType == LogMessageType.Error)
                {
                    // Each error opens the exception log, writes the thread header, then the line,
                    // and closes the file again.
                    lock (_ExceptionLogLock)
                    {
                        using (TextWriter exceptionWriter = CreateErrorWriter(threadId, threadName))
                            exceptionWriter.Write(logMessage);
                    }
                }

                lock (_NonLazyMessageQueue)
                    _NonLazyMessageQueue.Enqueue(logMessage);
                // Only the caller that raises the count from 0 to 1 drains the queue. Others just
                // enqueue, and the drainer keeps going until the count falls back to zero.
                if (Interlocked.Increment(ref _NonLazyMessageQueueCount) == 1)
                {
                    do
                    {
                        String nextMessage;
                        lock (_NonLazyMessageQueue)
                            nextMessage = _NonLazyMessageQueue.Dequeue();
                        try
                        {
                            using (TextWriter logWriter = CreateLogWriter())
                                logWriter.Write(nextMessage);
                        }
                        catch (IOException)
                        {
                        }
                    }
                    while (Interlocked.Decrement(ref _NonLazyMessageQueueCount) > 0);
                }

                // Updated after the write, so the 5-minute window runs from the last message
                // actually written.
                _LastLogMessage = message;
                _LastLogDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Writes a line to the log using the client's current culture and no-caching for this message,
        /// in order to ease debugging.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        public static void AddNormal(String format, params Object[] args)
        {
            AddNormal(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Writes a line to the log using the client's specified culture and no-caching for this message, in
        /// order to ease debugging.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        public static void AddNormal(IFormatProvider provider, String format, params Object[] args)
        {
            Add(string.Format(provider, format, args), DateTime.Now, null, LogMessageType.Normal);
        }

        private static TextWriter CreateErrorWriter(Int32 threadId, String threadName)
        {
            // Appends with FileShare.None, so a second open of the same file while this one is
            // held throws an IOException.
            FileStream exceptionFileStream = new FileStream(ExceptionLogFile.FullName, FileMode.Append, FileAccess.Write, FileShare.None);
            WriteInitalThreadInfo(threadId, threadName, exceptionFileStream);

            // UTF-8 without a BOM, so appending many times never puts byte-order marks in the
            // middle of the file.
            return new StreamWriter(exceptionFileStream, _DefaultEncoding);
        }

        private static TextWriter CreateLogWriter()
        {
            FileStream logFileStream = new FileStream(LogFile.FullName, FileMode.Append, FileAccess.Write, FileShare.None);
            return new StreamWriter(logFileStream, _DefaultEncoding);
        }

        private static Stream CreateStream(Int32 threadId, String threadName)
        {
            Stream stream = new MemoryStream();
            WriteInitalThreadInfo(threadId, threadName, stream);

            return stream;
        }

        /// <summary>
        /// Does nothing; messages are written to disk as they are added.
        /// </summary>
        public static void Flush()
        {
            /* Left as public because it could be useful for consumers. */
        }

        private static String FormatErrorMessage(Exception ex, String message)
        {
            return String.Format(CultureInfo.InvariantCulture, "{0} : {1}", message, GetExceptionMessage(ex));
        }

        private static String GetExceptionMessage(Exception ex)
        {
            StringBuilder messageBuilder = new StringBuilder();

            using (TextWriter writer = new StringWriter(messageBuilder))
                WriteExceptionMessage(writer, ex);

            return messageBuilder.ToString();
        }

        private static void OnLogTimerAlert(Object state)
        {
            // Moves the flag from 1 to 0 atomically, so only one alert stops the timer and
            // flushes.
            if (Interlocked.CompareExchange(ref _LogTimerIsRunning, 0, 1) == 1)
            {
                _LogTimer.Change(Timeout.Infinite, Timeout.Infinite);
                Flush();
            }
        }

        private static void WriteExceptionMessage(TextWriter writer, Exception ex)
        {
            do
            {
                writer.WriteLine(ex.Message);
                // Walks the whole InnerException chain, and writes a stack trace only for
                // exceptions that have one.
                if (ex.StackTrace != null)
                {
                    /* Any exceptions that inherit from ValidationException has a StackTrace property that
                     * equals ValidationException.  This means that it is useless to print out each exception's
                     * subsequent StackTraces.  ValidationExceptions should all be fairly similar anyway.
                     */
                    if (ex is ValidationException)
                    {
                        writer.WriteLine(TrimStackTrace(ex.StackTrace));
                    }
                    else
                    {
                        writer.WriteLine(ex.StackTrace);
                    }
                }
                ex = ex.InnerException;
                if (ex != null)
                {
                    writer.WriteLine("InnerException");
                }
            }
            while (ex != null);
        }

        private static String TrimStackTrace(String value)
        {
            List<String> lines = new List<String>();
            
            // Splitting on both '\r' and '\n' leaves empty entries between CRLF pairs, which are
            // filtered out.
            String[] lineArray = value.Split(new Char[] { '\r', '\n' }).Where(x => !String.IsNullOrEmpty(x)).ToArray();

            for (Int32 k = 0; k < lineArray.Length; k++)
            {
                String line = lineArray[k];
                lines.Add(line);

                Int32 remainingLinesInArray = lineArray.Length - k;

                /* When we hit a framework (System.*) frame, stop the StackTrace printout */
                if (remainingLinesInArray > 2 && line.TrimStart().StartsWith("at System.", StringComparison.Ordinal))
                {
                    lines.Add("...");
                    break;
                }
            }

            return String.Join(Environment.NewLine, lines.ToArray());
        }

        private static void WriteInitalThreadInfo(Int32 threadId, String threadName, Stream outputStream)
        {
            String messageThread = String.Empty;

            // The message-loop thread id is looked up once; if the lookup fails it stays 0 and is
            // tried again on the next call.
            if (_MessageLoopThreadId == 0 && !Win32.TryGetMessageLoopThreadId(out _MessageLoopThreadId))
            {
                _MessageLoopThreadId = 0;
            }
            if (_MessageLoopThreadId == threadId)
            {
                messageThread = "*";
            }

            // Example: thread 10 named "Main" on the message loop gives "--- Thread "Main" 0xA*".
            String message = String.Format(!String.IsNullOrEmpty(threadName) ? "--- Thread \"{0}\" 0x{1:X}{2}\r\n" : "--- Thread 0x{1:X}{2}\r\n", threadName, threadId, messageThread);
            Byte[] messageBytes = _DefaultEncoding.GetBytes(message);
            outputStream.Write(messageBytes, 0, messageBytes.Length);
        }

        #endregion
    }
}
