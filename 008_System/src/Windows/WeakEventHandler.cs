using System.Reflection;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace System.Windows
{
	/// <summary>
	/// A weak delegate.  
	/// Allows a member function to be called by an object while holding a weak reference on the target.
	/// </summary>
	internal class WeakEventHandler
	{
		private Type _EventArgsType;
		private MethodInfo _Method;
		private Type _TargetType;

		private WeakReference _WeakTarget;

		/// <summary>
		/// Gets the current state of the handle.  Always returns true for static methods.
		/// </summary>
		public bool IsAlive
		{
			get
			{
				return _WeakTarget == null || _WeakTarget.IsAlive;
			}
		}

		public WeakEventHandler(Delegate handler)
		{
			_Method = handler.Method;
			// The second parameter's type is read before the parameter count is checked, so a
			// method with fewer than two parameters fails here with an index error rather than the
			// ArgumentException below.
			_EventArgsType = _Method.GetParameters()[1].ParameterType;

			// Only instance methods get a weak reference; a null target marks a static method,
			// which is then treated as permanently alive.
			if (handler.Target != null)
			{
				_WeakTarget = new WeakReference(handler.Target);
				_TargetType = handler.Target.GetType();
			}

			if (_Method == null || _Method.GetParameters().Length != 2)
			{
				throw new ArgumentException("T must be a delegate type taking 2 parameters");
			}

			ParameterInfo senderParameter = _Method.GetParameters()[0];
			if (senderParameter.ParameterType != typeof(object))
			{
				throw new ArgumentException("The first delegate parameter must be of type 'object'");
			}

			ParameterInfo eventArgsParameter = _Method.GetParameters()[1];
			if (!typeof(EventArgs).IsAssignableFrom(eventArgsParameter.ParameterType))
			{
				throw new ArgumentException("The second delegate parameter must be derived from type 'EventArgs'");
			}
			if (_Method.ReturnType != typeof(void))
			{
				throw new ArgumentException("The delegate return type must be void.");
			}
			// Methods declared on compiler-generated types are refused, since the weak reference
			// would hold only the generated closure object and nothing else would keep it alive.
			if (_Method.DeclaringType.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0)
			{
				throw new NotSupportedException("Anonymous delegate not supported");
			}

		}

		/// <summary>
		/// Invokes the delegate if the object is still alive.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns>True if the object is alive and the method was invoked.</returns>
		public bool TryInvoke(object sender, EventArgs e)
		{
			bool invoked = false;

			object target;
			// The target is read once, so a target that has been collected is reported as not
			// alive here.
			if (TryGetTarget(out target))
			{
				this._Method.Invoke(target, new[] { sender, (object)e });
				invoked = true;
			}
			return invoked;
		}

		/// <summary>
		/// Gets the target object if the reference is still alive.
		/// For static references, always returns true.
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		private bool TryGetTarget(out object result)
		{
			if (_WeakTarget == null)
			{
				result = null;
				return true;
			}
			result = _WeakTarget.Target;
			if (result != null)
			{
				return true;
			}

			result = null;
			return false;
		}

		/// <summary>
		/// Returns true if the delegates point to the same method.
		/// </summary>
		/// <param name="handler"></param>
		/// <returns></returns>
		public bool IsMatch(Delegate handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			object thisTarget;
			// A static handler matches only when the other delegate's target is also null, because
			// TryGetTarget returns a null target for it.
			return TryGetTarget(out thisTarget)
				&& Equals(handler.Target, thisTarget)
				&& MethodInfoComparer.Default.Equals(handler.Method, _Method);
		}

		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}.{1}(object sender, {2} e)", _TargetType != null ? _TargetType.Name : _Method.DeclaringType.Name, _Method.Name, _EventArgsType.Name);
		}

	}
}
