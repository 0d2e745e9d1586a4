using System;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Holds a delegate's target weakly, so the subscriber can be collected; once it is, Invoke does nothing.
	/// </summary>
	public class WeakDelegate
	{
		private readonly WeakReference _Target;
		private readonly MethodInfo _Method;

		public WeakDelegate(Delegate method)
		{
			if (method == null)
				throw new ArgumentNullException("method");
			_Target = method.Target == null ? null : new WeakReference(method.Target);
			_Method = method.Method;
		}

		public bool IsAlive
		{
			get { return _Target == null || _Target.IsAlive; }
		}

		public object Invoke(params object[] args)
		{
			object target = null;
			if (_Target != null && (target = _Target.Target) == null)
				return null;
			return _Method.Invoke(target, args);
		}
	}
}
