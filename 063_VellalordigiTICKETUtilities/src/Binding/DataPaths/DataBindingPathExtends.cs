/*
 * Walks a data-binding path over an object graph, each step reading from the value the step before
 * it produced; every getter and setter here goes through TryGetElementValue for that walk. Reads
 * apply all steps, while writes apply all but the last and let the last step store into the object
 * reached. The Try methods return false when a step fails or meets null, the plain ones throw
 * InvalidOperationException instead, and the Safe ones also turn any exception from a step into
 * false or silence.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
	/// <summary>
	/// Reading and writing a value through a data-binding path: each step is applied to the value
	/// of the one before it, starting from the source.
	/// </summary>
	public static class DataBindingPathExtends
	{
		public static bool TryGetValue(this IDataBindingPath path, object source, out object result)
		{
			// An empty path applies no steps, so the result is the source itself and the call
			// succeeds.
			return TryGetElementValue(path, source, path.Count, out result);
		}

		public static object GetValue(this IDataBindingPath path, object source)
		{
			object result;
			if (!TryGetValue(path, source, out result))
				throw new InvalidOperationException(string.Format("Unable to get value of '{0}'", path.Path));
			return result;
		}

		public static bool TrySetValue(this IDataBindingPath path, object source, object value)
		{
			object target;
			// For "A.B.C", A and B are read from the source, then step C sets its value on the B
			// object; an empty path or a null along the way gives false.
			return path.Count > 0 && TryGetElementValue(path, source, path.Count - 1, out target) && target != null
			       && path[path.Count - 1].TrySetValue(target, value);
		}

		public static void SetValue(this IDataBindingPath path, object source, object value)
		{
			if (!TrySetValue(path, source, value))
				throw new InvalidOperationException(string.Format("Unable to set value of '{0}'", path.Path));
		}

		public static bool TryGetValueSafe(this IDataBindingPath path, object source, out object result)
		{
			try
			{
				return TryGetValue(path, source, out result);
			}
			catch (Exception)
			{
				result = null;
				return false;
			}
		}

		public static bool TrySetValueSafe(this IDataBindingPath path, object source, object value)
		{
			try
			{
				return TrySetValue(path, source, value);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void SetValueSafe(this IDataBindingPath path, object source, object value)
		{
			try
			{
				// The success flag is dropped, so a failed write passes silently.
				TrySetValue(path, source, value);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The object the step at <paramref name="elementIndex"/> reads from.
		/// </summary>
		public static object GetElementSource(this IDataBindingPath path, object source, int elementIndex)
		{
			object result;
			// Index 0 yields the source itself and index 2 yields what the first two steps
			// produce; null also stands for a failed read.
			return TryGetElementValue(path, source, elementIndex, out result) ? result : null;
		}

		private static bool TryGetElementValue(IDataBindingPath path, object source, int count, out object result)
		{
			result = source;
			for (var i = 0; i < count; i++)
			{
				// A null intermediate value stops the walk, since no step can read from it.
				if (result == null || !path[i].TryGetValue(result, out result))
				{
					result = null;
					return false;
				}
			}
			return true;
		}
	}
}
