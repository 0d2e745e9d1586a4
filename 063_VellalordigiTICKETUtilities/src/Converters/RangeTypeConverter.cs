/*
 * Converts Range values to and from strings by delegating to Range's TryParse and ToString, and
 * steps a range element by one unit. GetNext and GetPrevious on T use reflection to find the
 * non-public static overload of the same name whose return type is T. They bind it into a Func<T,
 * T> and cache it in a static field, which is separate for each closed type. An int steps by 1 and
 * a DateTime by one day; any other T throws NotSupportedException when stepped.
 */
using System;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Collections;
namespace Vellalor.digiTICKET.Utilities.Converters
{
	internal class RangeTypeConverter<T> : CustomTypeConverter<Range<T>>
		where T : IComparable<T>, IEquatable<T>
	{
		private static Func<T, T> _GetNextDelegate;
		private static Func<T, T> _GetPreviousDelegate;

		public override bool TryConvertFrom(Range<T> value, out string result)
		{
			return TryConvert(value, out result);
		}
		public override bool TryConvertTo(string value, out Range<T> result)
		{
			return TryConvert(value, out result);
		}

		private static Func<T, T> GetNextDelegate
		{
			get
			{
				if (_GetNextDelegate == null)
				{
					// NonPublic excludes the public GetNext(T), and the ReturnType filter chooses
					// among the internal overloads. For example, T = DateTime binds
					// GetNext(DateTime).
					var method = typeof(RangeTypeConverter<T>).GetMember("GetNext", MemberTypes.Method, (BindingFlags.Static | BindingFlags.NonPublic)).Cast<MethodInfo>().FirstOrDefault(x => (x.ReturnType == typeof(T)));
					if (method == null)
					{
						// Nothing is cached on failure, so every later call repeats the lookup and
						// throws again.
						throw new NotSupportedException(string.Format("Range does not support type \"{0}\"", typeof(T).Name));
					}
					_GetNextDelegate = Delegate.CreateDelegate(typeof(Func<T, T>), null, method) as Func<T, T>;
				}
				return _GetNextDelegate;
			}
		}
		private static Func<T, T> GetPreviousDelegate
		{
			get
			{
				if (_GetPreviousDelegate == null)
				{
					var method = typeof(RangeTypeConverter<T>).GetMember("GetPrevious", MemberTypes.Method, (BindingFlags.Static | BindingFlags.NonPublic)).Cast<MethodInfo>().FirstOrDefault(x => (x.ReturnType == typeof(T)));
					if (method == null)
					{
						throw new NotSupportedException(string.Format("Range does not support type \"{0}\"", typeof(T).Name));
					}
					_GetPreviousDelegate = Delegate.CreateDelegate(typeof(Func<T, T>), null, method) as Func<T, T>;
				}
				return _GetPreviousDelegate;
			}
		}

		public static bool TryConvert(string value, out Range<T> result)
		{
			return Range<T>.TryParse(value, out result);
		}
		public static bool TryConvert(Range<T> value, out string result)
		{
			result = ((value == null) ? null : value.ToString());
			return !Equals(result, null);
		}

		internal static int GetNext(int value)
		{
			return value + 1;
		}
		internal static int GetPrevious(int value)
		{
			return value - 1;
		}
		internal static DateTime GetNext(DateTime value)
		{
			return value.AddDays(1);
		}
		internal static DateTime GetPrevious(DateTime value)
		{
			return value.AddDays(-1);
		}

		public static T GetNext(T value)
		{
			return GetNextDelegate(value);
		}
		public static T GetPrevious(T value)
		{
			return GetPreviousDelegate(value);
		}
	}

}
