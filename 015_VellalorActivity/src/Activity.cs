using System;
using System.Collections.Generic;
using System.Threading;

namespace Vellalor.Activity
{
	using Repositories;
	using digiTICKET.Utilities;
	using digiTICKET.Utilities.Annotations;

	/// <summary>
	/// Base for a unit of work that runs against a shared repository, may time out, may be
	/// cancelled, and raises Completed when finished. Derived types implement OnInvoke and must
	/// call one of the OnCompleted overloads themselves.
	/// </summary>
	public abstract class Activity : IActivity
	{
		private Timer _InvokeTimeout;
		private readonly object _CompletionLock = new object();
		/// <summary>
		/// Only these targets are tried through IConvertible in TryCast; any other target type that
		/// the value is not already an instance of fails the cast instead of throwing.
		/// </summary>
		private static readonly Type[] _ConvertibleTargetTypes = new[]
		                                                         {
		                                                         	typeof(bool),
		                                                         	typeof(char),
		                                                         	typeof(sbyte),
		                                                         	typeof(byte),
		                                                         	typeof(short),
		                                                         	typeof(ushort),
		                                                         	typeof(int),
		                                                         	typeof(uint),
		                                                         	typeof(long),
		                                                         	typeof(ulong),
		                                                         	typeof(float),
		                                                         	typeof(double),
		                                                         	typeof(decimal),
		                                                         	typeof(DateTime),
		                                                         	typeof(string),
		                                                         };
		private bool _IsCompleted;
		/// <summary>
		/// Once set, OnCompleted still tears down the timer but no longer writes Error or raises
		/// Completed.
		/// </summary>
		protected bool IsCancelled;
		private bool _IsDisposed;

		protected Activity(IActivityDef activityFlowDef)
		{
			this.Def = activityFlowDef;
		}

		#region Abstract Methods

		protected abstract void OnInvoke();

		#endregion

		protected IRepository Repository { get; private set; }

		protected IActivityDef Def { get; private set; }

		#region IActivity Members

		public void Cancel()
		{
			this.OnCancel();
		}

		public virtual void Invoke(IRepository repository)
		{
			this.Repository = repository;

			// TimeSpan.MaxValue means no timeout, so no timer is created. This is the default when
			// ActivityDef is built without a timeout.
			if (this.Def.Timeout != TimeSpan.MaxValue)
			{
				// One-shot timer: the period is Infinite, so OnTimeout fires at most once, on a
				// thread-pool thread, and can race with normal completion.
				this._InvokeTimeout = new Timer(OnTimeout, null, (long)this.Def.Timeout.TotalMilliseconds, Timeout.Infinite);
			}
			try
			{
				// OnInvoke may return before the work is done. Only a synchronous throw is turned
				// into a failed completion here; later failures must be reported by the derived
				// class.
				this.OnInvoke();
			}
			catch (Exception e)
			{
				OnCompleted(e);
			}
		}

		public event EventHandler<ActivityCompletedEventArgs> Completed;

		#endregion

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the <see cref="Activity"/> is reclaimed by garbage collection.
		/// </summary>
		~Activity()
		{
			// The finalizer passes true and Dispose() passes false, so in this class the flag
			// means "called from the finalizer", the reverse of the usual disposing argument.
			this.Dispose(true);
		}

		public void Dispose()
		{
			if (this._IsDisposed)
				return;
			// _IsDisposed is set again after the virtual call so it holds even if an override
			// skips the base implementation.
			this.Dispose(false);
			this._IsDisposed = true;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Throws if this Activity has already been disposed
		/// </summary>
		protected void EnsureNotDisposed()
		{
			if (this._IsDisposed)
				throw new ObjectDisposedException(this.GetType().FriendlyName());
		}

		protected virtual void Dispose(bool finalize)
		{
			this._IsDisposed = true;
		}

		protected virtual void OnCancel()
		{
			this.IsCancelled = true;
		}

		/// <summary>
		/// Called when the invoke timer exceeds the timeout value
		/// </summary>
		/// <param name="state"></param>
		protected virtual void OnTimeout(object state)
		{
			// The error message ends up in the "Error" target through OnCompleted unless the
			// activity was cancelled.
			this.OnCompleted(new TimeoutException());
		}

		/// <summary>
		/// Raises a completed event marking this Activity as completed
		/// </summary>
		protected virtual void OnCompleted()
		{
			this.OnCompleted(false, null);
		}

		protected virtual void OnCompleted(Exception error)
		{
			this.OnCompleted(false, error);
		}

		protected virtual void OnCompleted(bool keepAlive)
		{
			this.OnCompleted(keepAlive, null);
		}

		protected virtual void OnCompleted(bool keepAlive, Exception error)
		{
			this.OnCompleted(new ActivityCompletedEventArgs(keepAlive, error));
		}

		protected virtual void OnCompleted(ActivityCompletedEventArgs e)
		{
			// A KeepAlive completion leaves the timer running, so the timeout can still fire after
			// the activity reported progress.
			Timer timer = null;
			lock (this._CompletionLock)
			{
				if (this._IsCompleted)
					return;
				this._IsCompleted = !e.KeepAlive;
				if (this._IsCompleted)
				{
					timer = this._InvokeTimeout;
					this._InvokeTimeout = null;
				}
			}
			if (timer != null)
			{
				timer.Dispose();
			}

			if (!this.IsCancelled)
			{
				if (e.Error != null)
				{
					// SetTargetValue overwrites, so a second completion with an error in the same
					// repository replaces any "Error" already present.
					this.SetTargetValue("Error", e.Error.Message);
				}
				if (this.Completed != null)
				{
					this.Completed(this, e);
				}
			}

		}

		#region Repository Access
		private object GetSourceValue(string key)
		{
			object value;
			// Two failures are kept apart: a key missing from the definition throws inside
			// TryGetSourceValue, while a value missing from the repository throws here.
			if (!TryGetSourceValue(key, out value))
			{
				throw new InvalidOperationException(string.Format(@"Unable to locate repository value ""{0}""", key));
			}
			return value;
		}

		private bool TryGetSourceValue(string key, out object result)
		{
			string source;
			// A missing mapping is a definition error and throws rather than returning false; only
			// a missing repository value returns false.
			if (!this.Def.Repository.Sources.TryGetValue(key, out source))
			{
				throw new InvalidOperationException(string.Format(@"Key not found for ""{0}""", key));
			}
			return this.Repository.TryGetValue(source, out result);
		}

		protected T GetSourceValue<T>(string key)
		{
			// throws if key does not exist
			return (T)this.GetSourceValue(key);
		}

		protected bool TryGetSourceValue<T>(string key, out T result)
		{
			result = default(T);

			var success = false;
			object value;
			if (TryGetSourceValue(key, out value))
			{
				success = TryCast(value, out result);
			}
			return success;
		}

		private static bool TryCast<T>(object value, out T result)
		{
			bool success;
			object immediate;
			if (TryCast(typeof(T), value, out immediate))
			{
				result = (T)immediate;
				success = true;
			}
			else
			{
				result = default(T);
				success = false;
			}
			return success;
		}

		/// <summary>
		///   Attempts to cast the given value to the type specified.
		/// </summary>
		/// <param name="source"> The type to attempt casting to. </param>
		/// <param name="value"> The value to cast. </param>
		/// <param name="result"> The result of the conversion. </param>
		/// <returns> Returns true if the cast was successful, returns false if the cast failed. </returns>
		/// <exception cref="ArgumentNullException">
		///   Thrown when <paramref name="source" /> is null.
		/// </exception>
		public static bool TryCast([NotNull]Type source, object value, out object result)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// result starts as the value itself so the object, null and instance branches can
			// return it unchanged.
			result = value;

			bool success;
			if (source == typeof(object))
			{
				// the value must be assignable
				success = true;

			}
			else if (value == null)
			{
				// enforce that source must be a nullable type
				success = source.CanBeNull();
			}
			else if (source.IsInstanceOfType(value))
			{
				// the value must be an isinstance of the given source type
				success = true;

			}
			else
			{
				var convertible = value as IConvertible;
				if (convertible == null
					 || !IsDefaultConvertibleTargetType(source))
				{
					// if source type is not an IConvertible don't try to convert
					success = false;
				}
				else
				{
					// now that we've ensured that the value can be converted
					success = true;

					var fn = GetConvertibleConversion(source);
					// A null format provider uses the current culture, and conversion errors such
					// as overflow ("300" to byte) or a bad format return false.
					try
					{
						result = fn(convertible, null);
					}
					catch (FormatException)
					{
						success = false;
					}
					catch (OverflowException)
					{
						success = false;
					}
					catch (InvalidCastException)
					{
						success = false;
					}
				}
			}

			return success;
		}

		private static bool IsDefaultConvertibleTargetType(Type type)
		{
			return Array.IndexOf(_ConvertibleTargetTypes, type) > -1;
		}

		protected void SetTargetValue(string key, object value)
		{
			string target;
			if (!this.Def.Repository.Targets.TryGetValue(key, out target))
			{
				throw new InvalidOperationException(string.Format(@"Key not found for ""{0}""", key));
			}
			((IDictionary<string, object>)this.Repository)[target] = value;
		}

		protected bool TryGetTargetValue<T>(string key, out T result)
		{
			result = default(T);

			var success = false;
			object value;
			if (TryGetTargetValue(key, out value))
			{
				success = TryCast(value, out result);
			}
			return success;
		}

		private bool TryGetTargetValue(string key, out object result)
		{
			string target;
			if (!this.Def.Repository.Targets.TryGetValue(key, out target))
			{
				throw new InvalidOperationException(string.Format(@"Key not found for ""{0}""", key));
			}
			return this.Repository.TryGetValue(target, out result);
		}

		private static Func<IConvertible, IFormatProvider, object> GetConvertibleConversion(Type toType)
		{
			Func<IConvertible, IFormatProvider, object> fn;
			if (toType == typeof(bool))
			{
				fn = (x, y) => x.ToBoolean(y);
			}
			else if (toType == typeof(char))
			{
				fn = (x, y) => x.ToChar(y);
			}
			else if (toType == typeof(sbyte))
			{
				fn = (x, y) => x.ToSByte(y);
			}
			else if (toType == typeof(byte))
			{
				fn = (x, y) => x.ToByte(y);
			}
			else if (toType == typeof(short))
			{
				fn = (x, y) => x.ToInt16(y);
			}
			else if (toType == typeof(ushort))
			{
				fn = (x, y) => x.ToUInt16(y);
			}
			else if (toType == typeof(int))
			{
				fn = (x, y) => x.ToInt32(y);
			}
			else if (toType == typeof(uint))
			{
				fn = (x, y) => x.ToUInt32(y);
			}
			else if (toType == typeof(long))
			{
				fn = (x, y) => x.ToInt64(y);
			}
			else if (toType == typeof(ulong))
			{
				fn = (x, y) => x.ToUInt64(y);
			}
			else if (toType == typeof(float))
			{
				fn = (x, y) => x.ToSingle(y);
			}
			else if (toType == typeof(double))
			{
				fn = (x, y) => x.ToDouble(y);
			}
			else if (toType == typeof(decimal))
			{
				fn = (x, y) => x.ToDecimal(y);
			}
			else if (toType == typeof(DateTime))
			{
				fn = (x, y) => x.ToDateTime(y);
			}
			else if (toType == typeof(string))
			{
				fn = (x, y) => x.ToString(y);
			}
			else
			{
				// Unreachable from TryCast, which checks IsDefaultConvertibleTargetType first; the
				// two lists must be kept in step.
				throw new InvalidOperationException();
			}
			return fn;
		}

		#endregion
	}

	/// <summary>
	/// Exposes the typed definition; the base Def holds the same instance as IActivityDef.
	/// </summary>
	public abstract class Activity<TActivityDef> : Activity where TActivityDef : IActivityDef
	{
		/// <summary>
		///   The static definition controlling this Activity's behavior
		/// </summary>
		protected new TActivityDef Def { get; private set; }

		protected Activity(TActivityDef activityDef)
			: base(activityDef)
		{
			this.Def = activityDef;
		}
	}
}
