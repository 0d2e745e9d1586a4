using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// The application log: one line per entry (time, thread, type, message) appended to the day's
	/// file Log{yyyy-MM-dd}.txt in AppConfig.LogPath, and echoed to DebugX. A failure to write is
	/// swallowed, so logging never breaks the caller.
	/// </summary>
	public static class Log
	{
		private static readonly object _SyncRoot = new object();
		private static readonly Encoding _Encoding = new UTF8Encoding(false);

		public static void Add(string message)
		{
			Add(message, LogMessageType.Normal);
		}

		public static void Add(string message, LogMessageType messageType)
		{
			Write(messageType, message);
		}

		public static void Add(Exception exception)
		{
			Add(exception, LogMessageType.Error);
		}

		public static void Add(Exception exception, LogMessageType messageType)
		{
			Write(messageType, Convert.ToString(exception));
		}

		public static void Add(Exception exception, string message)
		{
			Write(LogMessageType.Error, message + Environment.NewLine + exception);
		}

		public static void AddNormal(string format, params object[] args)
		{
			Write(LogMessageType.Normal, args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args));
		}

		public static void AddDebug(string format, params object[] args)
		{
			Write(LogMessageType.Debug, args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args));
		}

		/// <summary>
		/// Entries are written as they are added; nothing is held back.
		/// </summary>
		public static void Flush()
		{
		}

		private static void Write(LogMessageType messageType, string message)
		{
			var now = DateTime.Now;
			var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", now, Thread.CurrentThread.ManagedThreadId, messageType, message);
			DebugX.WriteLine(line);
			try
			{
				lock (_SyncRoot)
				{
					var path = AppConfig.LogPath;
					Directory.CreateDirectory(path);
					File.AppendAllText(Path.Combine(path, string.Format(CultureInfo.InvariantCulture, "Log{0:yyyy-MM-dd}.txt", now)), line + Environment.NewLine, _Encoding);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
