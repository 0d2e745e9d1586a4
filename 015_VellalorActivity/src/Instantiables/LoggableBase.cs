/*
 * Gives objects described by a definition a shared way to write NLog entries under the
 * definition's logger name, each entry carrying the properties the subclass returns from
 * GetLogProperties. LogStart and LogEnd bracket a piece of work, stamping a start or end time and
 * raising or lowering a counter of open starts. The logger is created on first use; disposing
 * takes it away and, if starts remain open, writes one closing entry through it. The generic
 * subclass only narrows Def to a concrete definition type.
 */
using NLog;
using Vellalor.Activity.Definitions;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Vellalor.Activity.Instantiables
{
	public abstract class LoggableBase : ILoggable
	{
		private ILogger _Logger;
		/// <summary>
		/// Counts LogStart calls not yet matched by LogEnd; Dispose reads it to decide whether a
		/// closing entry is owed.
		/// </summary>
		private int _StartedCount;

		protected ILoggableDef Def { get; }

		private ILogger Logger
		{
			get
			{
				// Created on first use rather than in the constructor; after Dispose clears the
				// field, the next log call creates a new one.
				if (_Logger == null)
					_Logger = Logging.LoggerFactory.Create(LoggerName);

				return _Logger;
			}
		}

		protected LoggableBase(ILoggableDef def)
		{
			Def = def ?? throw new ArgumentNullException(nameof(def));
			InstanceIdentifier = Guid.NewGuid();
		}

		public void Dispose()
		{
			//Do not change this code to a dispose pattern.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public Guid InstanceIdentifier { get; }

		public void LogDebug(string message)
		{
			Logger.Log(CreateLogEventInfo(LogLevel.Debug, LoggerName, null, message, GetLogProperties()));
		}

		public void LogEnd()
		{
			LogEnd(null, null);
		}

		public void LogEnd(string message)
		{
			LogEnd(null, message);
		}

		public void LogEnd(Exception ex, string message)
		{
			//We can pass the parameter logger so parentLogger can log those messages if needed.
			//Or we can swallow errors.
			//Currently we do not have the need, therefore we do not pass the logger.
			LogEnd(Logger, ex, message);
		}

		public void LogError(Exception ex, string message)
		{
			LogError(ex, message, true);
		}

		public void LogError(Exception ex)
		{
			LogError(ex, null, true);
		}

		public void LogError(Exception ex, string message, bool includeInInfo)
		{
			var props = GetLogProperties();

			// When set, the same event goes out twice, first at Info then at Error, built from one
			// shared property dictionary.
			if (includeInInfo)
			{
				Logger.Log(CreateLogEventInfo(LogLevel.Info, LoggerName, ex, message, props));
			}

			Logger.Log(CreateLogEventInfo(LogLevel.Error, LoggerName, ex, message, props));
		}

		public void LogError(Exception ex, bool includeInInfo)
		{
			LogError(ex, null, includeInInfo);
		}

		public void LogInfo(string message)
		{
			Logger.Log(CreateLogEventInfo(LogLevel.Info, LoggerName, null, message, GetLogProperties()));
		}

		public void LogStart()
		{
			LogStart(null);
		}

		public void LogStart(string message)
		{
			// For a subclass named Foo, LogStart("x") logs "Foo Started : x" and LogStart(null)
			// logs "Foo Started".
			var msg = string.IsNullOrEmpty(message)
				? GetType().Name + " Started"
				: GetType().Name + " Started : " + message;

			var props = GetLogProperties();
			// Writes into the dictionary GetLogProperties returns, so that dictionary must be
			// non-null and writable here and in LogEnd.
			props["StartDateTime"] = DateTime.UtcNow;

			Logger.Log(CreateLogEventInfo(LogLevel.Info, LoggerName, null, msg, props));

			Interlocked.Increment(ref _StartedCount);
		}

		/// <summary>
		/// Called once per entry, so the subclass decides whether entries share one dictionary or
		/// get fresh values each time.
		/// </summary>
		protected abstract IDictionary<object, object> GetLogProperties();
		public int Id { get => Def.Id; }
		public string LoggerName { get => Def.LoggerName; }
		public string Name { get => Def.Name; }

		private void LogEnd(ILogger logger, Exception ex, string message)
		{
			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			var logLevel = ex == null
				? LogLevel.Info
				: LogLevel.Error;

			var msg = string.IsNullOrEmpty(message)
				? GetType().Name + " Ended"
				: GetType().Name + " Ended : " + message;

			var props = GetLogProperties();
			props["EndDateTime"] = DateTime.UtcNow;

			//Since we are ending an activity, Info needs to be logged so all handlesers get properly signaled.
			if (ex != null) { logger.Log(CreateLogEventInfo(LogLevel.Info, LoggerName, ex, msg, props)); }
			// With an exception this entry is logged at Error and carries the exception too.
			logger.Log(CreateLogEventInfo(logLevel, LoggerName, ex, msg, props));

			// Pairs with the increment in LogStart; Dispose checks the resulting count.
			Interlocked.Decrement(ref _StartedCount);
		}

		~LoggableBase()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose does work; from the finalizer nothing is logged.
			if (disposing)
			{
				// Takes the logger out of the field first, so a second Dispose finds null and logs
				// nothing more. With two open starts, only one end entry is written.
				var logger = Interlocked.Exchange(ref _Logger, null);
				if (logger != null && _StartedCount > 0)
				{
					LogEnd(logger, null, null);
				}
			}
		}

		private static LogEventInfo CreateLogEventInfo(
			LogLevel logLevel
			, string loggerName
			, Exception ex
			, string message
			, IDictionary<object, object> properties)
		{
			//http://nlog-project.org/documentation/v4.3.0/html/T_NLog_LogEventInfo.htm
			var info = new LogEventInfo(logLevel, loggerName, message)
			{
				Exception = ex
			};

			if (properties != null)
			{
				foreach (var kv in properties)
				{
					// Copies each property by key, overwriting any value already stored under the
					// same key on the event.
					info.Properties[kv.Key] = kv.Value;
				}
			}

			return info;
		}

	}
	public abstract class LoggableBase<TDef> : LoggableBase
		where TDef : ILoggableDef
	{
		/// <summary>
		/// The cast holds because the only constructor accepts a TDef and hands it to the base.
		/// </summary>
		protected new TDef Def { get => (TDef)base.Def; }

		protected LoggableBase(TDef def)
			: base (def)
		{ }
	}
}
