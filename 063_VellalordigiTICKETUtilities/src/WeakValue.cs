/*
 * Wraps an object in a weak reference so that holding the wrapper does not keep the object alive;
 * Value throws ObjectDisposedException once the target is gone, while TryGetValue reports this
 * with false instead.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities
{
	public class WeakValue
	{
		/// <summary>
		/// Captured at construction so the exception can still name the type after the target has
		/// been collected.
		/// </summary>
		private System.Type _Type;
		private System.WeakReference _WeakValue;

		public bool IsAlive => _WeakValue.IsAlive;

		public object Value
		{
			get
			{
				if (!TryGetTarget(_WeakValue, out object result))
				{
					throw new System.ObjectDisposedException(_Type.Name);
				}
				return result;
			}
		}

		public WeakValue([NotNull] object value)
		{
			// Null is rejected here, so a missing target later means it was collected rather than
			// never set.
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			_Type = value.GetType();
			_WeakValue = new System.WeakReference(value);
		}

		public bool TryGetValue(out object value)
		{
			return TryGetTarget(_WeakValue, out value);
		}

		private static bool TryGetTarget(System.WeakReference source, out object result)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException(nameof(source));
			}
			// The target is read only after IsAlive is true; otherwise result is null and false is
			// returned.
			if (source.IsAlive)
			{
				result = source.Target;
				return true;
			}
			result = null;
			return false;
		}
	}

	public class WeakValue<T> where T : class
	{
		private WeakReference _WeakValue;

		public bool IsAlive => _WeakValue.IsAlive;

		public T Value
		{
			get
			{
				if (!_WeakValue.TryGetTarget(out T result))
				{
					throw new System.ObjectDisposedException(typeof(T).Name);
				}
				return result;
			}
		}

		public WeakValue([NotNull] T value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			_WeakValue = new System.WeakReference(value);
		}

		public bool TryGetValue(out T value)
		{
			return _WeakValue.TryGetTarget(out value);
		}
	}
}
