/*
 * Reads, writes and calls an object's instance members by name through reflection, including
 * non-public members.
 */
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
	/// <summary>
	/// Reaches an object's members by name, public or not (properties before fields), for
	/// wrappers around framework classes that keep what they need internal.
	/// </summary>
	public class ObjectReflection
	{
		private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private readonly object _Target;

		public ObjectReflection(object target)
		{
			if (target == null)
				throw new System.ArgumentNullException("target");
			_Target = target;
		}

		public T Get<T>(string name)
		{
			var type = _Target.GetType();
			// A property of that name, looked up with the same flags, takes precedence. Otherwise
			// the name is treated as a field, and InvokeMember throws when neither exists.
			var flags = MEMBER_FLAGS | (type.GetProperty(name, MEMBER_FLAGS) != null ? BindingFlags.GetProperty : BindingFlags.GetField);
			return (T)type.InvokeMember(name, flags, null, _Target, null);
		}

		public void Set<T>(string name, T value)
		{
			var type = _Target.GetType();
			var flags = MEMBER_FLAGS | (type.GetProperty(name, MEMBER_FLAGS) != null ? BindingFlags.SetProperty : BindingFlags.SetField);
			type.InvokeMember(name, flags, null, _Target, new object[] { value });
		}

		public object Invoke(string name, params object[] args)
		{
			return _Target.GetType().InvokeMember(name, MEMBER_FLAGS | BindingFlags.InvokeMethod, null, _Target, args);
		}

		public T Invoke<T>(string name, params object[] args)
		{
			// A null result cast to a non-nullable value type throws NullReferenceException, so
			// value-type callers need a member that returns a value.
			return (T)Invoke(name, args);
		}
	}
}
