/*
 * Wraps an existing MethodInfo and forwards every reflection member and the full Invoke to it, so
 * the wrapper reports the same name, attributes, parameters and return type as the method it
 * holds. The constructor accepts only a method whose declaring type is TOwner or derives from it.
 * The generic subclasses add a typed Invoke taking the owner and zero to five arguments. Each one
 * packs the arguments into an object array and goes through MethodInfo.Invoke(object, object[]),
 * which reaches the forwarded five-argument override. The non-generic-result variant returns the
 * raw object, and the others cast it to TResult.
 */
namespace System.Reflection
{
	using System.Reflection;
	using System.Globalization;
	using CultureInfo = System.Globalization.CultureInfo;

	internal class MethodInfoBase<TOwner> : MethodInfo
	{
		private readonly MethodInfo _Method;

		public override Type DeclaringType { get { return _Method.DeclaringType; } }
		public override string Name { get { return _Method.Name; } }
		public override Type ReflectedType { get { return _Method.ReflectedType; } }
		public override MethodAttributes Attributes { get { return _Method.Attributes; } }
		public override RuntimeMethodHandle MethodHandle { get { return _Method.MethodHandle; } }
		public override Type ReturnType { get { return _Method.ReturnType; } }
		public override ICustomAttributeProvider ReturnTypeCustomAttributes
		{
			get { return _Method.ReturnTypeCustomAttributes; }
		}

		internal MethodInfoBase(MethodInfo method)
		{
			// The check passes when the declaring type equals TOwner or derives from or implements
			// it; with TOwner = object any method is accepted, while a method declared on string
			// fails for TOwner = Stream. A null method fails earlier, at the DeclaringType read.
			if (!typeof(TOwner).IsAssignableFrom(method.DeclaringType))
			{
				throw new ArgumentException("field");
			}

			_Method = method;
		}

		public override object[] GetCustomAttributes(bool inherit)
		{
			return _Method.GetCustomAttributes(inherit);
		}
		public override bool IsDefined(Type attributeType, bool inherit)
		{
			return _Method.IsDefined(attributeType, inherit);
		}
		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return _Method.GetCustomAttributes(attributeType, inherit);
		}
		public override ParameterInfo[] GetParameters()
		{
			return _Method.GetParameters();
		}

		/// <summary>
		/// Every typed Invoke below ends here, so the wrapped method does the actual binding,
		/// argument conversion and exception wrapping.
		/// </summary>
		public override Object Invoke(Object obj, BindingFlags invokeAttr, Binder binder, Object[] parameters, CultureInfo culture)
		{
			return _Method.Invoke(obj, invokeAttr, binder, parameters, culture);
		}

		public override MethodInfo GetBaseDefinition()
		{
			return _Method.GetBaseDefinition();
		}
	}

	internal class MethodInfo<TOwner> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public object Invoke(TOwner owner)
		{
			// A null argument array is what reflection expects for a parameterless method; the
			// result stays untyped.
			return Invoke(owner, null);
		}
	}

	internal class MethodInfo<TOwner, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner)
		{
			// For a void method reflection returns null, which this cast turns into null for
			// reference types and fails on for non-nullable value types.
			return (TResult)Invoke(owner, null);
		}
	}

	internal class MethodInfo<TOwner, TArg1, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner, TArg1 arg1)
		{
			// The array is local, so any values the method writes back into ref or out parameters
			// are lost to the caller.
			return (TResult)Invoke(owner, new object[] { arg1 });
		}
	}

	internal class MethodInfo<TOwner, TArg1, TArg2, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner, TArg1 arg1, TArg2 arg2)
		{
			return (TResult)Invoke(owner, new object[] { arg1, arg2 });
		}
	}

	internal class MethodInfo<TOwner, TArg1, TArg2, TArg3, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner, TArg1 arg1, TArg2 arg2, TArg3 arg3)
		{
			return (TResult)Invoke(owner, new object[] { arg1, arg2, arg3 });
		}
	}

	internal class MethodInfo<TOwner, TArg1, TArg2, TArg3, TArg4, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
		{
			return (TResult)Invoke(owner, new object[] { arg1, arg2, arg3, arg4 });
		}
	}

	internal class MethodInfo<TOwner, TArg1, TArg2, TArg3, TArg4, TArg5, TResult> : MethodInfoBase<TOwner>
	{
		internal MethodInfo(MethodInfo method)
			: base(method)
		{
		}

		public TResult Invoke(TOwner owner, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
		{
			return (TResult)Invoke(owner, new object[] { arg1, arg2, arg3, arg4, arg5 });
		}
	}
}
