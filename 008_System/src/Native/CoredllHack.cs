/*
 * Exposes static methods of runtime-internal types in the core library by looking them up at call
 * time, by type name and method name, and invoking them through reflection. The nested classes
 * mirror the target type names. Each holds a constant with the full type name and thin static
 * wrappers that forward their arguments to a generic helper of matching shape. Helpers whose
 * arguments are all passed by value box them into an object array, go through MethodInfo.Invoke
 * and cast the returned object. Helpers with ref or out parameters bind a typed delegate instead,
 * so values the target writes reach the caller's variables. Nothing is cached, so every helper
 * call repeats the type and method lookup.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;

namespace System.Native
{
	/// <summary>
	/// The class has no fields, so no helper call depends on an earlier one and wrappers can be
	/// called in any order as far as this class is concerned.
	/// </summary>
	internal static class CoredllHack
	{
		/// <summary>
		/// Binds a delegate of type T to the static method found by GetMethod, with null as the
		/// target object because the method is static. The delegate's parameters must match the
		/// method's exactly, including which ones are ref or out, or Delegate.CreateDelegate throws
		/// ArgumentException. A lookup that found nothing hands it null, which also throws. The
		/// cast goes through object because the compiler won't convert Delegate straight to an
		/// unconstrained type parameter.
		/// </summary>
		private static T CreateDelegate<T>(string className, string methodName)
		{ 
			return (T) (object) Delegate.CreateDelegate(typeof (T),null,GetMethod(className,methodName));
		}

		/// <summary>
		/// Searches the assembly that defines String, not the calling assembly, so className must
		/// be the case-sensitive, namespace-qualified name of a type in that assembly. An unknown
		/// name makes Assembly.GetType return null, and the next line then throws
		/// NullReferenceException. Only static methods match, public or not, so an instance method
		/// of the same name is never found. Several static overloads sharing the name make
		/// Type.GetMethod throw AmbiguousMatchException.
		/// </summary>
		private static MethodInfo GetMethod(string className, string methodName)
		{
			Type t = typeof(String).Assembly.GetType(className);

			// Returns null when no static method has this name. Callers pass that on unchecked:
			// MethodInfo.Invoke on it throws NullReferenceException, and CreateDelegate throws
			// ArgumentNullException.
			return t.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic);
		}       
		
		/// <summary>
		/// No-argument form; an empty array is passed because the target takes no parameters. The
		/// boxed result is cast to TOut, and unboxing a value type needs the exact type: a target
		/// returning long read as int throws InvalidCastException.
		/// </summary>
		internal static TOut Invoke<TOut>(string className, string methodName)
		{
			// Exceptions raised inside the target come back wrapped in TargetInvocationException
			// on this path, whereas the delegate-based helpers let them propagate unwrapped.
			return (TOut) GetMethod(className, methodName).Invoke(null, new object[] { });			
		}

		/// <summary>
		/// The argument is boxed into the array, and the reflection binder checks it against the
		/// target's parameter type only at call time. A wrong TIn therefore compiles and fails when
		/// the wrapper runs, with an argument exception.
		/// </summary>
		internal static TOut Invoke<TIn1, TOut>(string className, string methodName, [In] TIn1 value1)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1 });
		}

		/// <summary>
		/// Uses a typed delegate rather than MethodInfo.Invoke because Invoke writes ref results
		/// only into its own argument array, never into the caller's variable. The delegate passes
		/// value1 by reference, so whatever the target stores there is visible after return.
		/// </summary>
		internal static TOut InvokeRef1<TIn1, TOut>(string className, string methodName, ref TIn1 value1) 
		{
			return CreateDelegate<InvokeDelegateRef1<TIn1,TOut>>(className, methodName)(ref value1);
		}

		/// <summary>
		/// Same delegate route for an out parameter. The delegate declares it out, so the target's
		/// parameter must also be out or CreateDelegate rejects the binding.
		/// </summary>
		internal static TOut InvokeOut1<TIn1, TOut>(string className, string methodName, out TIn1 value1) 
		{
			return CreateDelegate<InvokeDelegateOut1<TIn1,TOut>>(className, methodName)(out value1);
		}

		/// <summary>
		/// Two-argument by-value form; the array order is the target's parameter order, so swapping
		/// value1 and value2 reaches the wrong parameters or fails the binder check.
		/// </summary>
		internal static TOut Invoke<TIn1, TIn2, TOut>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1, value2 });
		}

		/// <summary>
		/// Both arguments by reference. The decimal comparison wrapper uses it to pass two decimals
		/// and get an int back.
		/// </summary>
		internal static TOut InvokeRef12<TIn1, TIn2, TOut>(string className, string methodName, ref TIn1 value1, ref TIn2 value2) 
		{
			return CreateDelegate<InvokeDelegateRef12<TIn1,TIn2,TOut>>(className, methodName)(ref value1, ref value2);
		}

		/// <summary>
		/// Only the second argument is by reference. Reassigning value1 inside the target is not
		/// seen by the caller, while a new value2 is.
		/// </summary>
		internal static TOut InvokeRef2<TIn1, TIn2, TOut>(string className, string methodName, TIn1 value1, ref TIn2 value2) 
		{
			return CreateDelegate<InvokeDelegateRef2<TIn1,TIn2,TOut>>(className, methodName)(value1, ref value2);
		}

		/// <summary>
		/// Out in the second position with no third argument. It overloads the three-argument
		/// InvokeOut2 below, and the compiler picks between them by argument count.
		/// </summary>
		internal static TOut InvokeOut2<TIn1, TIn2, TOut>(string className, string methodName, TIn1 value1, out TIn2 value2) 
		{
			return CreateDelegate<InvokeDelegateOut2<TIn1,TIn2,TOut>>(className, methodName)(value1, out value2);
		}

		/// <summary>
		/// Three-argument by-value form, used by wrappers such as Array_GetValueEx and
		/// File_CopyFile that take no ref or out parameters.
		/// </summary>
		internal static TOut Invoke<TIn1, TIn2, TIn3, TOut>(string className, string methodName,[In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3 });
		}

		/// <summary>
		/// The out parameter sits between two by-value arguments; the name records the out slot's
		/// position, not the arity. File_OpenAndReadDir relies on this shape to get a handle back
		/// while passing a find-data object after it.
		/// </summary>
		internal static TOut InvokeOut2<TIn1, TIn2, TIn3, TOut>(string className, string methodName, TIn1 value1, out TIn2 value2, TIn3 value3) 
		{
			return CreateDelegate<InvokeDelegateOut2<TIn1,TIn2,TIn3,TOut>>(className, methodName)(value1, out value2, value3);
		}

		/// <summary>
		/// By-ref third argument after two by-value ones; the timer setup wrapper uses it to
		/// receive a handle while returning a status.
		/// </summary>
		internal static TOut InvokeRef3<TIn1, TIn2, TIn3, TOut>(string className, string methodName, TIn1 value1, TIn2 value2, ref TIn3 value3)
		{
			return CreateDelegate<InvokeDelegateRef3<TIn1,TIn2,TIn3,TOut>>(className, methodName)(value1, value2, ref value3);
		}

		/// <summary>
		/// Used by the buffer wrappers that pass an array and its capacity and receive a count
		/// through the trailing out slot, alongside an int status.
		/// </summary>
		internal static TOut InvokeOut3<TIn1, TIn2, TIn3, TOut>(string className, string methodName, TIn1 value1, TIn2 value2, out TIn3 value3)
		{
			return CreateDelegate<InvokeDelegateOut3<TIn1,TIn2,TIn3,TOut>>(className, methodName)(value1, value2, out value3);

		}

		/// <summary>
		/// Four-argument by-value form; as with the others, boxing value-type arguments allocates
		/// on every call.
		/// </summary>
		internal static TOut Invoke<TIn1, TIn2, TIn3, TIn4, TOut>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4 });
		}

		/// <summary>
		/// All four parameters are out, so the target must assign each one before returning. The OS
		/// version wrapper uses this to return four integers plus a status.
		/// </summary>
		internal static TOut InvokeOut1234<TIn1, TIn2, TIn3, TIn4, TOut>(string className, string methodName, out TIn1 value1, out TIn2 value2, out TIn3 value3, out TIn4 value4)
		{
			return CreateDelegate<InvokeDelegateOut1234<TIn1,TIn2,TIn3,TIn4,TOut>>(className, methodName)(out value1, out value2, out value3, out value4);
		}

		/// <summary>
		/// Out in the fourth slot after three by-value arguments; used by the full-path, temp-file
		/// and seek wrappers, which return a count or offset there.
		/// </summary>
		internal static TOut InvokeOut4<TIn1, TIn2, TIn3, TIn4, TOut>(string className, string methodName, TIn1 value1, TIn2 value2, TIn3 value3, out TIn4 value4)
		{
			return CreateDelegate<InvokeDelegateOut4<TIn1,TIn2,TIn3,TIn4,TOut>>(className, methodName)(value1, value2, value3, out value4);
		}

		internal static TOut Invoke<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4, [In]TIn5 value5)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4, value5 });
		}

		/// <summary>
		/// Only the fifth argument is by reference. ExecuteAssembly uses it to get rc back while
		/// the int return carries a separate status.
		/// </summary>
		internal static TOut InvokeRef5<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string className, string methodName,TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, ref TIn5 value5)
		{
			return CreateDelegate<InvokeDelegateRef5<TIn1,TIn2,TIn3,TIn4,TIn5,TOut>>(className, methodName)(value1, value2, value3, value4, ref value5);
		}

		/// <summary>
		/// Out in the fifth slot. The file open, read and write wrappers receive a handle or byte
		/// count there, with the int return as status.
		/// </summary>
		internal static TOut InvokeOut5<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string className, string methodName, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TIn5 value5)
		{
			return CreateDelegate<InvokeDelegateOut5<TIn1,TIn2,TIn3,TIn4,TIn5,TOut>>(className, methodName)(value1, value2, value3, value4, out value5);
		}

		internal static TOut Invoke<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4, [In]TIn5 value5, [In]TIn6 value6)
		{
			return (TOut)GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4, value5, value6 });
		}

		/// <summary>
		/// Void counterpart of the no-argument Invoke. Any value the target returns is discarded,
		/// so failures show up only as exceptions.
		/// </summary>
		internal static void Call(string className, string methodName)
		{
			 GetMethod(className, methodName).Invoke(null, new object[] {});
		}

		/// <summary>
		/// One by-value argument with the result discarded. It shares its name with the ref
		/// overload below, which the compiler picks only when the call site writes ref.
		/// </summary>
		internal static void Call<TIn1>(string className, string methodName,[In] TIn1 value1)
		{
			 GetMethod(className, methodName).Invoke(null, new object[] { value1 });
		}

		/// <summary>
		/// Chosen over the by-value Call&lt;TIn1&gt; only when the caller writes ref. Dropping ref
		/// at a call site silently switches to the reflection path and loses the write-back.
		/// </summary>
		internal static void Call<TIn1>(string className, string methodName, ref TIn1 value1)
		{
			CreateDelegate<CallDelegateRef1<TIn1>>(className, methodName)(ref value1);
		}

		/// <summary>
		/// Two-argument void form; used by the console print wrappers and by
		/// RuntimeHelpers_InitArray.
		/// </summary>
		internal static void Call<TIn1, TIn2>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2)
		{
			GetMethod(className, methodName).Invoke(null, new object[] { value1, value2 });
		}

		/// <summary>
		/// Used by the math and conversion wrappers that pass input and result by reference. The
		/// result variable must be definitely assigned before the call because ref, unlike out,
		/// requires it.
		/// </summary>
		internal static void CallRef12<TIn1, TIn2>(string className, string methodName, ref TIn1 value1, ref TIn2 value2)
		{
			CreateDelegate<CallDelegateRef12<TIn1, TIn2>>(className, methodName)(ref value1, ref value2);
		}

		/// <summary>
		/// Second argument by reference only; the Delegate_Create wrapper passes its StackCrawlMark
		/// this way.
		/// </summary>
		internal static void CallRef2<TIn1, TIn2>(string className, string methodName, TIn1 value1, ref TIn2 value2)
		{
			CreateDelegate<CallDelegateRef2<TIn1, TIn2>>(className, methodName)(value1, ref value2);
		}

		/// <summary>
		/// Three-argument void form; the boxed array is built fresh for each call and discarded
		/// afterward.
		/// </summary>
		internal static void Call<TIn1, TIn2, TIn3>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3)
		{
			GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3 });
		}

		/// <summary>
		/// First and third arguments by reference, middle by value. This matches the decimal
		/// rounding wrapper, whose int n goes by value between two by-ref decimals.
		/// </summary>
		internal static void CallRef13<TIn1, TIn2, TIn3>(string className, string methodName, ref TIn1 value1, TIn2 value2, ref TIn3 value3)
		{
			CreateDelegate<CallDelegateRef13<TIn1, TIn2, TIn3>>(className, methodName)(ref value1, value2, ref value3);
		}

		/// <summary>
		/// All three by reference. The binary decimal and double operations use it, with the third
		/// slot receiving the result.
		/// </summary>
		internal static void CallRef123<TIn1, TIn2, TIn3>(string className, string methodName, ref TIn1 value1, ref TIn2 value2, ref TIn3 value3)
		{
			CreateDelegate<CallDelegateRef123<TIn1, TIn2, TIn3>>(className, methodName)(ref value1, ref value2, ref value3);
		}

		internal static void Call<TIn1, TIn2, TIn3, TIn4>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4)
		{
			 GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4 });
		}

		internal static void Call<TIn1, TIn2, TIn3, TIn4, TIn5>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4, [In]TIn5 value5)
		{
			GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4, value5 });
		}

		internal static void Call<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6>(string className, string methodName, [In]TIn1 value1, [In]TIn2 value2, [In]TIn3 value3, [In]TIn4 value4, [In]TIn5 value5, [In]TIn6 value6)
		{
			GetMethod(className, methodName).Invoke(null, new object[] { value1, value2, value3, value4, value5, value6 });
		}

		#region Internal classes

		/// <summary>
		/// The nested classes form a path that mirrors the namespace in the target-name constant,
		/// grouping wrappers by the runtime type they reach.
		/// </summary>
		internal class Microsoft
		{
			internal class AGL
			{
				internal class Common
				{
					
					/// <summary>
					/// Several names share a value: Empty, NotHandled and Success are zero; False,
					/// Handled and NotEmpty are equal; and NYI and Unimplemented are equal.
					/// Comparisons cannot tell those names apart, and ToString on such a value may
					/// yield any of them. The unchecked casts are needed because literals above
					/// int.MaxValue don't fit the int underlying type and wrap to negative values.
					/// </summary>
					internal enum PAL_ERROR
					{
						BadParam = unchecked((int)0x80000006),
						Empty = 0x00000000,
						Failed = unchecked((int)0x80000000),
						False = 0x00001001,
						Handled = 0x00001001,
						InvalidHandle = unchecked((int)0x80000003),
						InvalidThreadId = unchecked((int)0x80002000),
						
						NotEmpty = 0x00001001,
						NotHandled = 0x00000000,
						NYI = unchecked((int)0x80000008),
						
						OOM = unchecked((int)0x80000001),
						/// <summary>
						/// Success equals Empty and NotHandled, so testing a result against Success
						/// also accepts a value reported under either of those names.
						/// </summary>
						Success = 0x00000000,
						Unimplemented = unchecked((int)0x80000008)
					}

					private const string CLASS_FULL_NAME = "Microsoft.AGL.Common";
				}

				internal class Forms
				{
					/// <summary>
					/// These wrappers call the outer Invoke unqualified because nested classes see
					/// the enclosing class's static members. CLASS_FULL_NAME here binds to EVL's
					/// own constant, not to the one in Common.
					/// </summary>
					internal class EVL
					{
						/// <summary>
						/// The window handle goes through the one-argument Invoke, so it is boxed
						/// as an IntPtr and the result is cast to PAL_ERROR.
						/// </summary>
						public static Common.PAL_ERROR EnterMainLoop(IntPtr hwnMain)
						{
							return Invoke<IntPtr, Common.PAL_ERROR>(CLASS_FULL_NAME, "EnterMainLoop", hwnMain);
						}

						public static Common.PAL_ERROR EnterModalDialog(IntPtr hwnModal)
						{
							return Invoke<IntPtr, Common.PAL_ERROR>(CLASS_FULL_NAME, "EnterModalDialog", hwnModal);
						}

						/// <summary>
						/// No-argument form; the lookup for LeaveMainLoop repeats on every call
						/// like the others.
						/// </summary>
						public static Common.PAL_ERROR LeaveMainLoop()
						{
							return Invoke<Common.PAL_ERROR>(CLASS_FULL_NAME, "LeaveMainLoop");
						}

						public static Common.PAL_ERROR LeaveModalDialog(IntPtr hwnModal)
						{
							return Invoke<IntPtr, Common.PAL_ERROR>(CLASS_FULL_NAME, "LeaveModalDialog", hwnModal);
						}

						/// <summary>
						/// Goes through the same no-argument path as LeaveMainLoop; the PAL_ERROR
						/// result is returned to the caller unchecked.
						/// </summary>
						public static Common.PAL_ERROR Yield()
						{
							return Invoke<Common.PAL_ERROR>(CLASS_FULL_NAME, "Yield");
						}

						/// <summary>
						/// GetMethod looks this name up in the core library, and Assembly.GetType
						/// matches it case-sensitively, so its spelling must match the runtime type
						/// exactly.
						/// </summary>
						private const string CLASS_FULL_NAME = "Microsoft.AGL.Forms.EVL";
					}
				}
			}
		}

		/// <summary>
		/// Because this nested class is named System, System.X written inside CoredllHack binds
		/// here first. That is why the thread wrappers below spell the framework type with
		/// global::.
		/// </summary>
		internal class System
		{
			internal class PInvoke
			{
				internal class EE
				{
					/// <summary>
					/// Three by-value arguments. The type and method lookup plus boxing happen on
					/// every call, so clearing in a loop pays the reflection cost each time.
					/// </summary>
					public static void Array_Clear(Array array, int index, int length)
					{
						CoredllHack.Call<Array, int, int>(CLASS_FULL_NAME, "Array_Clear", array, index, length);
					}

					public static void Array_Copy(Array srcArray, int srcIndex, Array dstArray, int dstIndex, int length)
					{
						CoredllHack.Call<Array, int, Array, int, int>(CLASS_FULL_NAME, "Array_Copy", srcArray, srcIndex, dstArray, dstIndex, length);
					}

					/// <summary>
					/// The int result comes back boxed and is unboxed by the cast. A target
					/// returning another integral type would make that cast throw
					/// InvalidCastException.
					/// </summary>
					public static int Array_GetLength(object array, int dimension)
					{
						return CoredllHack.Invoke<object, int, int>(CLASS_FULL_NAME, "Array_GetLength", array, dimension);
					}

					public static int Array_GetRank(object array)
					{
						return CoredllHack.Invoke<object, int>(CLASS_FULL_NAME, "Array_GetRank", array);
					}

					public static object Array_GetValue(object array, int index)
					{
						return CoredllHack.Invoke<object, int, object>(CLASS_FULL_NAME, "Array_GetValue", array, index);
					}

					/// <summary>
					/// The index array and its count travel separately. The array goes by value as
					/// a reference, so the target reads the caller's own array.
					/// </summary>
					public static object Array_GetValueEx(object array, int[] indices, int cIndices)
					{
						return CoredllHack.Invoke<object, int[], int, object>(CLASS_FULL_NAME, "Array_GetValueEx", array, indices, cIndices);
					}

					public static void Array_Init(Array ar)
					{
						CoredllHack.Call<Array>(CLASS_FULL_NAME, "Array_Init", ar);
					}

					public static void Array_SetValue(object array, object value, int index)
					{
						CoredllHack.Call<object, object, int>(CLASS_FULL_NAME, "Array_SetValue", array, value, index);
					}

					public static void Array_SetValueEx(object array, object value, int[] indices, int cIndices)
					{
						CoredllHack.Call<object, object, int[], int>(CLASS_FULL_NAME, "Array_SetValueEx", array, value, indices, cIndices);
					}

					/// <summary>
					/// The domain id comes back through the ref parameter via the delegate path,
					/// and the int return is the target's status.
					/// </summary>
					public static int CreateDomain(String szName, ref IntPtr pAppDomainId)
					{
						return CoredllHack.InvokeRef2<String, IntPtr, int>(CLASS_FULL_NAME, "CreateDomain", szName, ref pAppDomainId);
					}

					/// <summary>
					/// StackCrawlMark is passed by ref through the delegate, so the target's
					/// parameter must be declared ref for CreateDelegate to accept the binding.
					/// </summary>
					public static void Delegate_Create(Delegate del, ref StackCrawlMark stk)
					{
						CoredllHack.CallRef2<Delegate, StackCrawlMark>(CLASS_FULL_NAME, "Delegate_Create", del, ref stk);
					}

					public static void Delegate_ReleaseFunctionPointer(object obj)
					{
						CoredllHack.Call<object>(CLASS_FULL_NAME, "Delegate_ReleaseFunctionPointer", obj);
					}

					public static void DestroyDomain(IntPtr appDomainId)
					{
						CoredllHack.Call<IntPtr>(CLASS_FULL_NAME, "DestroyDomain", appDomainId);
					}

					public static String Exception_GetDefaultMessage(object e)
					{
						return CoredllHack.Invoke<object, String>(CLASS_FULL_NAME, "Exception_GetDefaultMessage", e);
					}

					public static String Exception_GetNativeMessage()
					{
						return CoredllHack.Invoke<String>(CLASS_FULL_NAME, "Exception_GetNativeMessage");
					}

					public static String Exception_GetStackTrace(object a)
					{
						return CoredllHack.Invoke<object, String>(CLASS_FULL_NAME, "Exception_GetStackTrace", a);
					}

					/// <summary>
					/// szArgs and cArgs are passed separately. The exit code comes back through ref
					/// rc, while the int return is another value from the target.
					/// </summary>
					public static int ExecuteAssembly(String szAssembly, String szArgs, int cArgs, IntPtr appDomainId, ref int rc)
					{
						return CoredllHack.InvokeRef5<String, String, int, IntPtr, int, int>(CLASS_FULL_NAME, "ExecuteAssembly", szAssembly, szArgs, cArgs, appDomainId, ref rc);
					}

					/// <summary>
					/// length is declared as object for the helper, so it is boxed as an int, and
					/// the binder matches it against the target's parameter only at run time.
					/// </summary>
					public static String FastAllocateString(int length)
					{
						return CoredllHack.Invoke<object, String>(CLASS_FULL_NAME, "FastAllocateString", length);						
					}

					public static void GC_Collect(int generation)
					{
						CoredllHack.Call<int>(CLASS_FULL_NAME, "GC_Collect", generation);
					}

					public static void GC_ReRegisterForFinalize(object obj)
					{
						CoredllHack.Call<object>(CLASS_FULL_NAME, "GC_ReRegisterForFinalize", obj);
					}

					public static void GC_SuppressFinalize(object obj)
					{
						CoredllHack.Call<object>(CLASS_FULL_NAME, "GC_SuppressFinalize", obj);
					}

					public static int GC_TotalMemory()
					{
						return CoredllHack.Invoke<int>(CLASS_FULL_NAME, "GC_TotalMemory");
					}

					/// <summary>
					/// Uses the no-argument Call, so nothing is returned and only an exception
					/// would show failure.
					/// </summary>
					public static void GC_WaitForPendingFinalizers()
					{
						CoredllHack.Call(CLASS_FULL_NAME, "GC_WaitForPendingFinalizers");
					}

					/// <summary>
					/// The result is cast to Version; a null return passes that cast because
					/// Version is a reference type.
					/// </summary>
					public static Version GetCompatVersion()
					{
						return CoredllHack.Invoke<Version>(CLASS_FULL_NAME, "GetCompatVersion");
					}

					/// <summary>
					/// The bool result is unboxed by the cast; both objects are passed as plain
					/// references.
					/// </summary>
					public static bool Object_Equals(object obj1, object obj2)
					{
						return CoredllHack.Invoke<object, object, bool>(CLASS_FULL_NAME, "Object_Equals", obj1, obj2);
					}

					public static int Object_GetHashCode(object obj)
					{
						return CoredllHack.Invoke<object, int>(CLASS_FULL_NAME, "Object_GetHashCode", obj);
					}

					public static object Object_MemberwiseClone(object obj)
					{
						return CoredllHack.Invoke<object, object>(CLASS_FULL_NAME, "Object_MemberwiseClone", obj);
					}

					public static object Runtime_CompilerServices_GetObjectValue(object obj)
					{
						return CoredllHack.Invoke<object, object>(CLASS_FULL_NAME, "Runtime_CompilerServices_GetObjectValue", obj);
					}

					/// <summary>
					/// The handle travels as an int here rather than as a GCHandle, so it must
					/// match what Runtime_InteropServices_GCHandle_InternalAlloc returned.
					/// </summary>
					public static IntPtr Runtime_InteropServices_GCHandle_InternalAddrOfPinnedObject(int handle, bool forceCorrectBehavior)
					{
						return CoredllHack.Invoke<int, bool, IntPtr>(CLASS_FULL_NAME, "Runtime_InteropServices_GCHandle_InternalAddrOfPinnedObject", handle, forceCorrectBehavior);
					}

					/// <summary>
					/// The GCHandleType value is boxed with its enum type, and the int result is
					/// the handle the other GCHandle wrappers take.
					/// </summary>
					public static int Runtime_InteropServices_GCHandle_InternalAlloc(object value, GCHandleType type)
					{
						return CoredllHack.Invoke<object, GCHandleType, int>(CLASS_FULL_NAME, "Runtime_InteropServices_GCHandle_InternalAlloc", value, type);
					}

					public static void Runtime_InteropServices_GCHandle_InternalFree(int handle)
					{
						CoredllHack.Call<int>(CLASS_FULL_NAME, "Runtime_InteropServices_GCHandle_InternalFree", handle);
					}

					public static object Runtime_InteropServices_GCHandle_InternalGet(int handle)
					{
						return CoredllHack.Invoke<int, object>(CLASS_FULL_NAME, "Runtime_InteropServices_GCHandle_InternalGet", handle);
					}

					public static void Runtime_InteropServices_GCHandle_InternalSet(int handle, object value)
					{
					}

					/// <summary>
					/// err is filled through the out parameter on the delegate path, while the
					/// UInt32 return is a separate value from the target.
					/// </summary>
					public static UInt32 Runtime_InteropServices_GetLastWin32Error(out int err)
					{
						return CoredllHack.InvokeOut1<int, UInt32>(CLASS_FULL_NAME, "Runtime_InteropServices_GetLastWin32Error", out err);
					}

					/// <summary>
					/// The RuntimeFieldHandle struct is boxed into the argument array; the binder
					/// unboxes it for the target.
					/// </summary>
					public static void RuntimeHelpers_InitArray(Array array, RuntimeFieldHandle fldHandle)
					{
						CoredllHack.Call<Array, RuntimeFieldHandle>(CLASS_FULL_NAME, "RuntimeHelpers_InitArray", array, fldHandle);
					}

					/// <summary>
					/// hash is a caller-supplied array passed by value as a reference, so the
					/// target can write its contents even though the helper has no out slot.
					/// dataLen is passed separately from data.
					/// </summary>
					public static int Security_ComputeSHA1Hash(byte[] data, uint dataLen, byte[] hash)
					{
						return CoredllHack.Invoke<byte[], uint, byte[],int>(CLASS_FULL_NAME, "Security_ComputeSHA1Hash", data, dataLen, hash);
					}

					/// <summary>
					/// The string is typed as object for the helper, and the result is cast back to
					/// String.
					/// </summary>
					public static String String_Intern(object str)
					{
						return CoredllHack.Invoke<object, String>(CLASS_FULL_NAME, "String_Intern", str);
					}

					public static String String_IsInterned(object str)
					{
						return CoredllHack.Invoke<object, String>(CLASS_FULL_NAME, "String_IsInterned", str);
					}

					public static String String_ReplaceOrdinal(object strSource, object strOld, object strNew)
					{
						return CoredllHack.Invoke<object, object, object, String>(CLASS_FULL_NAME, "String_ReplaceOrdinal", strSource, strOld, strNew);
					}

					/// <summary>
					/// A void call, so no string comes back from this wrapper.
					/// </summary>
					public static void StringCtorCharAndCount(char c, int count)
					{
						CoredllHack.Call<char, int>(CLASS_FULL_NAME, "StringCtorCharAndCount", c, count);
					}

					public static void StringCtorCharPointer(char[] value)
					{
						CoredllHack.Call<char[]>(CLASS_FULL_NAME, "StringCtorCharPointer", value);
					}

					public static void StringCtorCharPointerAndStartAndLen(char[] value, int startIndex, int length)
					{
						CoredllHack.Call<char[], int, int>(CLASS_FULL_NAME, "StringCtorCharPointerAndStartAndLen", value, startIndex, length);
					}

					/// <summary>
					/// Five by-value arguments, the widest Call shape these wrappers use.
					/// </summary>
					public static void StringCtorStringForPadHelper(String src, int length, int totalWidth, char paddingChar, bool isRightPadded)
					{
						CoredllHack.Call<String, int, int, char, bool>(CLASS_FULL_NAME, "StringCtorStringForPadHelper", src, length, totalWidth, paddingChar, isRightPadded);
					}

					/// <summary>
					/// Returns the target's int status, unboxed by the cast.
					/// </summary>
					public static int UnloadDomain(IntPtr appDomainId)
					{
						return CoredllHack.Invoke<IntPtr, int>(CLASS_FULL_NAME, "UnloadDomain", appDomainId);					
					}

					/// <summary>
					/// Used by every EE wrapper shown to find its target; must match the runtime
					/// type's full name exactly.
					/// </summary>
					private const string CLASS_FULL_NAME = "System.PInvoke.EE";
				}

				internal class PAL
				{
					/// <summary>
					/// Two by-value ints through the void Call helper.
					/// </summary>
					public static void Console_printf_i(int i, int line)
					{
						CoredllHack.Call<int, int>(CLASS_FULL_NAME, "Console_printf_i", i, line);
					}

					public static void Console_printf_ws(int cch, String psz)
					{
						CoredllHack.Call<int, String>(CLASS_FULL_NAME, "Console_printf_ws", cch, psz);
					}

					/// <summary>
					/// The buffer and its capacity go by value. The int return is the target's
					/// value, and the buffer's contents are whatever the target wrote into the
					/// caller's array.
					/// </summary>
					public static int Console_ReadLine(char[] pszBuf, int cchBuf)
					{
						return CoredllHack.Invoke<char[], int, int>(CLASS_FULL_NAME, "Console_ReadLine", pszBuf, cchBuf);
					}

					public static String CurrentTimeZone_GetDaylightName()
					{
						return CoredllHack.Invoke<String>(CLASS_FULL_NAME, "CurrentTimeZone_GetDaylightName");
					}

					public static String CurrentTimeZone_GetStandardName()
					{
						return CoredllHack.Invoke<String>(CLASS_FULL_NAME, "CurrentTimeZone_GetStandardName");
					}

					/// <summary>
					/// SYSTEMTIME goes by ref through the delegate so that fields filled by the
					/// target reach the caller. The by-value Invoke would change only the boxed
					/// copy in its argument array.
					/// </summary>
					public static bool DateTime_GetSystemTime(ref SYSTEMTIME st)
					{
						return CoredllHack.InvokeRef1<SYSTEMTIME, bool>(CLASS_FULL_NAME, "DateTime_GetSystemTime", ref st);
					}

					/// <summary>
					/// Operands and result all go by ref, and the sum arrives only in result. The
					/// caller's result variable must be assigned beforehand because ref requires
					/// it.
					/// </summary>
					public static void Decimal_Add(ref Decimal d1, ref Decimal d2, ref Decimal result)
					{
						CoredllHack.CallRef123<Decimal, Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Add", ref d1, ref d2, ref result);
					}

					/// <summary>
					/// Two decimals go by ref with an int returned, through the InvokeRef12
					/// delegate.
					/// </summary>
					public static int Decimal_Compare(ref Decimal d1, ref Decimal d2)
					{
						return CoredllHack.InvokeRef12<Decimal, Decimal, int>(CLASS_FULL_NAME, "Decimal_Compare", ref d1, ref d2);
					}

					public static void Decimal_Divide(ref Decimal d1, ref Decimal d2, ref Decimal result)
					{
						CoredllHack.CallRef123<Decimal, Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Divide", ref d1, ref d2, ref result);
					}

					public static void Decimal_Floor(ref Decimal d, ref Decimal result)
					{
						CoredllHack.CallRef12<Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Floor", ref d, ref result);
					}

					/// <summary>
					/// The input double is also passed by ref, because CreateDelegate needs the
					/// delegate's modifiers to match the target's parameters exactly.
					/// </summary>
					public static void Decimal_FromDouble(ref double din, ref Decimal dout)
					{
						CoredllHack.CallRef12<double, Decimal>(CLASS_FULL_NAME, "Decimal_FromDouble", ref din, ref dout);
					}

					public static void Decimal_FromSingle(ref float fin, ref Decimal dout)
					{
						CoredllHack.CallRef12<float, Decimal>(CLASS_FULL_NAME, "Decimal_FromSingle", ref fin, ref dout);
					}

					public static void Decimal_Multiply(ref Decimal d1, ref Decimal d2, ref Decimal result)
					{
						CoredllHack.CallRef123<Decimal, Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Multiply", ref d1, ref d2, ref result);
					}

					public static void Decimal_Remainder(ref Decimal d1, ref Decimal d2, ref Decimal result)
					{
						CoredllHack.CallRef123<Decimal, Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Remainder", ref d1, ref d2, ref result);
					}

					/// <summary>
					/// n goes by value between the two by-ref decimals, which is why the CallRef13
					/// shape exists.
					/// </summary>
					public static void Decimal_Round(ref Decimal d, int n, ref Decimal result)
					{
						CoredllHack.CallRef13<Decimal, int, Decimal>(CLASS_FULL_NAME, "Decimal_Round", ref d, n, ref result);
					}

					public static void Decimal_Subtract(ref Decimal d1, ref Decimal d2, ref Decimal result)
					{
						CoredllHack.CallRef123<Decimal, Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Subtract", ref d1, ref d2, ref result);
					}

					public static void Decimal_ToDouble(ref Decimal din, ref double dout)
					{
						CoredllHack.CallRef12<Decimal, double>(CLASS_FULL_NAME, "Decimal_ToDouble", ref din, ref dout);
					}

					public static void Decimal_ToSingle(ref Decimal din, ref float fout)
					{
						CoredllHack.CallRef12<Decimal, float>(CLASS_FULL_NAME, "Decimal_ToSingle", ref din, ref fout);
					}

					public static void Decimal_Truncate(ref Decimal d, ref Decimal result)
					{
						CoredllHack.CallRef12<Decimal, Decimal>(CLASS_FULL_NAME, "Decimal_Truncate", ref d, ref result);
					}

					/// <summary>
					/// The Double_ math wrappers pass input and result by ref through CallRef12 or
					/// CallRef123. Switching one to the by-value Call would still compile, but the
					/// result would stay in the discarded argument array.
					/// </summary>
					public static void Double_Abs(ref double d, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Abs", ref d, ref result);
					}

					public static void Double_ACos(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_ACos", ref f, ref result);
					}

					public static void Double_ASin(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_ASin", ref f, ref result);
					}

					public static void Double_ATan(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_ATan", ref f, ref result);
					}

					/// <summary>
					/// Both inputs and the result go by ref in that order, so the third slot must
					/// be the destination.
					/// </summary>
					public static void Double_ATan2(ref double f1, ref double f2, ref double result)
					{
						CoredllHack.CallRef123<double, double, double>(CLASS_FULL_NAME, "Double_ATan2", ref f1, ref f2, ref result);
					}

					public static void Double_Ceil(ref double d, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Ceil", ref d, ref result);
					}

					public static void Double_Cos(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Cos", ref f, ref result);
					}

					public static void Double_Cosh(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Cosh", ref f, ref result);
					}

					public static void Double_Exp(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Exp", ref f, ref result);
					}

					public static void Double_Floor(ref double d, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Floor", ref d, ref result);
					}

					/// <summary>
					/// The input goes by ref with a bool returned through the InvokeRef1 delegate;
					/// the caller's variable must be assigned first.
					/// </summary>
					public static bool Double_IsInfinity(ref double d)
					{
						return CoredllHack.InvokeRef1<double, bool>(CLASS_FULL_NAME, "Double_IsInfinity", ref d);
					}

					public static bool Double_IsNegative(ref double d)
					{
						return CoredllHack.InvokeRef1<double, bool>(CLASS_FULL_NAME, "Double_IsNegative", ref d);
					}

					public static void Double_Log(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Log", ref f, ref result);
					}

					public static void Double_Log10(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Log10", ref f, ref result);
					}

					/// <summary>
					/// Three by-ref doubles; the first two are inputs and the third receives the
					/// result, matching CallRef123's order.
					/// </summary>
					public static void Double_Power(ref double d1, ref double d2, ref double result)
					{
						CoredllHack.CallRef123<double, double, double>(CLASS_FULL_NAME, "Double_Power", ref d1, ref d2, ref result);
					}

					public static void Double_Sin(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Sin", ref f, ref result);
					}

					public static void Double_Sinh(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Sinh", ref f, ref result);
					}

					public static void Double_Sqrt(ref double d, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Sqrt", ref d, ref result);
					}

					public static void Double_Tan(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Tan", ref f, ref result);
					}

					public static void Double_Tanh(ref double f, ref double result)
					{
						CoredllHack.CallRef12<double, double>(CLASS_FULL_NAME, "Double_Tanh", ref f, ref result);
					}

					/// <summary>
					/// No-argument int form, resolved again on each call.
					/// </summary>
					public static int Environment_GetProcessorCount()
					{
						return CoredllHack.Invoke<int>(CLASS_FULL_NAME, "Environment_GetProcessorCount");
					}

					/// <summary>
					/// The StringBuilder is passed by value as a reference, so its contents after
					/// the call are whatever the target left in the caller's builder.
					/// </summary>
					public static int Environment_GetSpecialFolder(StringBuilder chBuf, int nFolder, bool fCreate)
					{
						return CoredllHack.Invoke<StringBuilder, int, bool, int>(CLASS_FULL_NAME, "Environment_GetSpecialFolder", chBuf, nFolder, fCreate);
					}

					/// <summary>
					/// All four outputs come back through out parameters, and the int return is the
					/// target's status.
					/// </summary>
					public static int Environment_OSVersion(out int major, out int minor, out int build, out int platId)
					{
						return CoredllHack.InvokeOut1234<int, int, int, int, int>(CLASS_FULL_NAME, "Environment_OSVersion", out major, out minor, out build, out platId);
					}

					public static int Environment_TickCount()
					{
						return CoredllHack.Invoke<int>(CLASS_FULL_NAME, "Environment_TickCount");
					}

					/// <summary>
					/// The handle is an int here, consistent with the int handle that File_Open
					/// returns through its out parameter.
					/// </summary>
					public static int File_Close(int handle)
					{
						return CoredllHack.Invoke<int, int>(CLASS_FULL_NAME, "File_Close", handle);
					}

					public static int File_CloseDir(int handle)
					{
						return CoredllHack.Invoke<int, int>(CLASS_FULL_NAME, "File_CloseDir", handle);
					}

					public static int File_CopyFile(String srcDirName, String dstDirName, bool bFailIfExists)
					{
						return CoredllHack.Invoke<String, String, bool, int>(CLASS_FULL_NAME, "File_CopyFile", srcDirName, dstDirName, bFailIfExists);
					}

					public static int File_CreateDirectory(String fullPath)
					{
						return CoredllHack.Invoke<String, int>(CLASS_FULL_NAME, "File_CreateDirectory", fullPath);
					}

					public static int File_DeleteFile(String path)
					{
						return CoredllHack.Invoke<String, int>(CLASS_FULL_NAME, "File_DeleteFile", path);
					}

					public static int File_Flush(int handle)
					{
						return CoredllHack.Invoke<int, int>(CLASS_FULL_NAME, "File_Flush", handle);
					}

					/// <summary>
					/// The buffer and its capacity go by value, and the count comes back through
					/// the third, out slot.
					/// </summary>
					public static int File_GetCurrentDirectory(char[] outBuffer, int cchBuffer, out int cc)
					{
						return CoredllHack.InvokeOut3<char[], int, int, int>(CLASS_FULL_NAME, "File_GetCurrentDirectory", outBuffer, cchBuffer, out cc);
					}

					/// <summary>
					/// Attributes come back through the out parameter, with a status as the int
					/// return.
					/// </summary>
					public static int File_GetFileAttributes(String fullPath, out int attributes)
					{
						return CoredllHack.InvokeOut2<String, int, int>(CLASS_FULL_NAME, "File_GetFileAttributes", fullPath, out attributes);						
					}

					/// <summary>
					/// The attribute struct goes by ref through the delegate so the fields the
					/// target fills reach the caller.
					/// </summary>
					public static int File_GetFileAttributesEx(String fullPath, ref WIN32_FILE_ATTRIBUTE_DATA data)
					{
						return CoredllHack.InvokeRef2<String, WIN32_FILE_ATTRIBUTE_DATA, int>(CLASS_FULL_NAME, "File_GetFileAttributesEx", fullPath, ref data);						
					}

					/// <summary>
					/// Size comes back as UInt32 through the out slot; the int return is a status.
					/// </summary>
					public static int File_GetFileSize(int handle, out UInt32 size)
					{
						return CoredllHack.InvokeOut2<int, UInt32, int>(CLASS_FULL_NAME, "File_GetFileSize", handle, out size);
					}

					/// <summary>
					/// The StringBuilder buffer and its capacity come before the out count,
					/// matching InvokeOut4's layout.
					/// </summary>
					public static int File_GetFullPathName(String fullPath, StringBuilder chBuf, int cchBuf, out int cc)
					{
						return CoredllHack.InvokeOut4<String, StringBuilder, int, int, int>(CLASS_FULL_NAME, "File_GetFullPathName", fullPath, chBuf, cchBuf, out cc);
					}

					public static int File_GetTempFileName(String path, char[] buffer, int cchBuffer, out int cc)
					{
						return CoredllHack.InvokeOut4<String, char[], int, int, int>(CLASS_FULL_NAME, "File_GetTempFileName", path, buffer, cchBuffer, out cc);
					}

					public static int File_GetTempPath(char[] buffer, int cchBuffer, out int cc)
					{
						return CoredllHack.InvokeOut3<char[], int, int, int>(CLASS_FULL_NAME, "File_GetTempPath", buffer, cchBuffer, out cc);
					}

					public static bool File_IsRootDirectory(String path)
					{
						return CoredllHack.Invoke<String, bool>(CLASS_FULL_NAME, "File_IsRootDirectory", path);
					}

					public static int File_MoveFile(String srcDirName, String dstDirName)
					{
						return CoredllHack.Invoke<String, String, int>(CLASS_FULL_NAME, "File_MoveFile", srcDirName, dstDirName);
					}
					
					/// <summary>
					/// The handle comes back through the fifth, out slot, and the int return is a
					/// status.
					/// </summary>
					public static int File_Open(String filePath, int mode, int access, int share, out int handle)
					{
						return CoredllHack.InvokeOut5<String, int, int, int, int, int>(CLASS_FULL_NAME, "File_Open", filePath, mode, access, share, out handle);
					}

					/// <summary>
					/// The out handle sits in the middle with data after it, which is why the
					/// three-argument InvokeOut2 overload is used. data itself is passed by value.
					/// </summary>
					public static int File_OpenAndReadDir(String fileName, out int handle, WIN32_FIND_DATA data)
					{
						return CoredllHack.InvokeOut2<String, int, WIN32_FIND_DATA, int>(CLASS_FULL_NAME, "File_OpenAndReadDir", fileName, out handle, data);
					}

					/// <summary>
					/// The byte count read comes back through the out slot; offset and count pass
					/// by value.
					/// </summary>
					public static int File_Read(int handle, byte[] buffer, int offset, int count, out int bytesRead)
					{
						return CoredllHack.InvokeOut5<int, byte[], int, int, int, int>(CLASS_FULL_NAME, "File_Read", handle, buffer, offset, count, out bytesRead);						
					}

					/// <summary>
					/// Two by-value arguments through the reflection path; no out or ref is
					/// involved here.
					/// </summary>
					public static int File_ReadDir(int handle, WIN32_FIND_DATA data)
					{
						return CoredllHack.Invoke<int, WIN32_FIND_DATA, int>(CLASS_FULL_NAME, "File_ReadDir", handle, data);
					}

					public static int File_RemoveDirectory(String path)
					{
						return CoredllHack.Invoke<String, int>(CLASS_FULL_NAME, "File_RemoveDirectory", path);
					}

					/// <summary>
					/// The new offset comes back through the out slot, and the int return is a
					/// status.
					/// </summary>
					public static int File_Seek(int handle, int offset, int start, out int newOffset)
					{
						return CoredllHack.InvokeOut4<int, int, int, int, int>(CLASS_FULL_NAME, "File_Seek", handle, offset, start, out newOffset);
					}

					public static int File_SetCurrentDirectory(String path)
					{
						return CoredllHack.Invoke<String, int>(CLASS_FULL_NAME, "File_SetCurrentDirectory", path);
					}

					public static int File_SetEndOfFile(int handle, int value)
					{
						return CoredllHack.Invoke<int, int, int>(CLASS_FULL_NAME, "File_SetEndOfFile", handle, value);
					}

					public static int File_SetFileAttributes(String fullPath, int attributes)
					{
						return CoredllHack.Invoke<String, int, int>(CLASS_FULL_NAME, "File_SetFileAttributes", fullPath, attributes);
					}

					/// <summary>
					/// Mirrors File_Read, with the written byte count returned through the out
					/// slot.
					/// </summary>
					public static int File_Write(int handle, byte[] buffer, int offset, int count, out int bytesWritten)
					{
						return CoredllHack.InvokeOut5<int, byte[], int, int, int, int>(CLASS_FULL_NAME, "File_Write", handle, buffer, offset, count, out bytesWritten);						
					}

					public static bool Security_IsEnabled()
					{
						return CoredllHack.Invoke<bool>(CLASS_FULL_NAME, "Security_IsEnabled");
					}

					/// <summary>
					/// The float goes by ref through InvokeRef1, as the Double_ checks do.
					/// </summary>
					public static bool Single_IsInfinity(ref float f)
					{
						return CoredllHack.InvokeRef1<float,bool>(CLASS_FULL_NAME, "Single_IsInfinity",ref f);
					}

					public static bool Single_IsNegative(ref float f)
					{
						return CoredllHack.InvokeRef1<float, bool>(CLASS_FULL_NAME, "Single_IsNegative", ref f);
					}

					/// <summary>
					/// The returned IntPtr is the handle the other Threading_Event_ wrappers take.
					/// </summary>
					public static IntPtr Threading_Event_Create(bool manualReset, bool initalState)
					{
						return CoredllHack.Invoke<bool, bool, IntPtr>(CLASS_FULL_NAME, "Threading_Event_Create", manualReset, initalState);
					}

					public static void Threading_Event_Delete(IntPtr handle)
					{
						CoredllHack.Call<IntPtr>(CLASS_FULL_NAME, "Threading_Event_Delete", handle);
					}

					public static bool Threading_Event_Reset(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr, bool>(CLASS_FULL_NAME, "Threading_Event_Reset", handle);
					}

					public static bool Threading_Event_Set(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr, bool>(CLASS_FULL_NAME, "Threading_Event_Set", handle);
					}

					public static bool Threading_Event_Wait(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr, bool>(CLASS_FULL_NAME, "Threading_Event_Wait", handle);
					}

					/// <summary>
					/// The timeout goes by value, and the int result is unboxed by the cast.
					/// </summary>
					public static int Threading_Event_WaitTimeout(IntPtr handle, int timeout)
					{
						return CoredllHack.Invoke<IntPtr, int, int>(CLASS_FULL_NAME, "Threading_Event_WaitTimeout", handle, timeout);
					}

					/// <summary>
					/// No-argument form returning the handle the other Threading_Mutex_ wrappers
					/// take.
					/// </summary>
					public static IntPtr Threading_Mutex_Create()
					{
						return CoredllHack.Invoke<IntPtr>(CLASS_FULL_NAME, "Threading_Mutex_Create");
					}

					public static int Threading_Mutex_Delete(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr,int>(CLASS_FULL_NAME, "Threading_Mutex_Delete", handle);
					}

					public static int Threading_Mutex_Release(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr,int>(CLASS_FULL_NAME, "Threading_Mutex_Release", handle);
					}

					public static int Threading_Mutex_Wait(IntPtr handle)
					{
						return CoredllHack.Invoke<IntPtr,int>(CLASS_FULL_NAME, "Threading_Mutex_Wait", handle);
					}

					public static int Threading_Mutex_WaitTimeout(IntPtr handle, int timeout)
					{
						return CoredllHack.Invoke<IntPtr, int, int>(CLASS_FULL_NAME, "Threading_Mutex_WaitTimeout", handle, timeout);
					}

					/// <summary>
					/// Thread is written with global:: because System.Threading here would bind to
					/// the nested System class.
					/// </summary>
					public static int Threading_Thread_Abort(global::System.Threading.Thread pThreadObject)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int>(CLASS_FULL_NAME, "Threading_Thread_Abort", pThreadObject);
					}

					/// <summary>
					/// threadStart is typed as object, so the binder checks its real type only when
					/// the call runs.
					/// </summary>
					public static void Threading_Thread_Create(object threadStart, int maxStackSize, global::System.Threading.Thread pThreadObject)
					{
						CoredllHack.Call<object, int, global::System.Threading.Thread>(CLASS_FULL_NAME, "Threading_Thread_Create", threadStart, maxStackSize, pThreadObject);
					}

					/// <summary>
					/// The result is cast to the framework Thread type; a null return passes the
					/// cast because Thread is a reference type.
					/// </summary>
					public static global::System.Threading.Thread Threading_Thread_CurrentThread()
					{
						return CoredllHack.Invoke<global::System.Threading.Thread>(CLASS_FULL_NAME, "Threading_Thread_CurrentThread");
					}

					public static IntPtr Threading_Thread_CurrentThreadLite()
					{
						return CoredllHack.Invoke<IntPtr>(CLASS_FULL_NAME, "Threading_Thread_CurrentThreadLite");
					}

					public static void Threading_Thread_Destroy(global::System.Threading.Thread pThreadObject)
					{
						CoredllHack.Call<global::System.Threading.Thread>(CLASS_FULL_NAME, "Threading_Thread_Destroy", pThreadObject);
					}

					public static int Threading_Thread_GetApartmentState(global::System.Threading.Thread pThreadObject)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int>(CLASS_FULL_NAME, "Threading_Thread_GetApartmentState", pThreadObject);
					}

					public static int Threading_Thread_Join(global::System.Threading.Thread pThreadObject)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int>(CLASS_FULL_NAME, "Threading_Thread_Join", pThreadObject);
					}

					public static int Threading_Thread_JoinTimeout(global::System.Threading.Thread pThreadObject, int timeout)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int, int>(CLASS_FULL_NAME, "Threading_Thread_JoinTimeout", pThreadObject, timeout);
					}

					public static void Threading_Thread_NameChange(global::System.Threading.Thread pThreadObject, String pszNewName)
					{
						CoredllHack.Call<global::System.Threading.Thread, String>(CLASS_FULL_NAME, "Threading_Thread_NameChange", pThreadObject, pszNewName);
					}

					public static int Threading_Thread_SetApartmentState(global::System.Threading.Thread pThreadObject, int apartmentState)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int, int>(CLASS_FULL_NAME, "Threading_Thread_SetApartmentState", pThreadObject, apartmentState);
					}

					public static int Threading_Thread_SetBackground(global::System.Threading.Thread pThreadObject, bool value)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, bool, int>(CLASS_FULL_NAME, "Threading_Thread_SetBackground", pThreadObject, value);
					}

					public static int Threading_Thread_SetPriority(global::System.Threading.Thread pThreadObject, int pri)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int, int>(CLASS_FULL_NAME, "Threading_Thread_SetPriority", pThreadObject, pri);
					}

					/// <summary>
					/// The processor array and its count are passed separately, like the Array_
					/// index wrappers.
					/// </summary>
					public static int Threading_Thread_SetProcessorAffinity(global::System.Threading.Thread pThreadObject, int[] aProcessors, int cProcessors)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int[], int, int>(CLASS_FULL_NAME, "Threading_Thread_SetProcessorAffinity", pThreadObject, aProcessors, cProcessors); 
					}

					public static void Threading_Thread_Sleep(int msToSleep)
					{
						CoredllHack.Call<int>(CLASS_FULL_NAME, "Threading_Thread_Sleep", msToSleep);
					}

					public static int Threading_Thread_Start(global::System.Threading.Thread pThreadObject)
					{
						return CoredllHack.Invoke<global::System.Threading.Thread, int>(CLASS_FULL_NAME, "Threading_Thread_Start", pThreadObject);
					}

					public static bool Threading_Timer_cancelTimer(int timer)
					{
						return CoredllHack.Invoke<int, bool>(CLASS_FULL_NAME, "Threading_Timer_cancelTimer", timer);
					}

					public static void Threading_Timer_freeTimer(int timer)
					{
						CoredllHack.Call<int>(CLASS_FULL_NAME, "Threading_Timer_freeTimer", timer);
					}

					/// <summary>
					/// The handle comes back through the ref third argument via InvokeRef3, and the
					/// int return is a status.
					/// </summary>
					public static int Threading_Timer_initTimer(object callback, object securityEngine, ref int handle)
					{
						return CoredllHack.InvokeRef3<object, object, int, int>(CLASS_FULL_NAME, "Threading_Timer_initTimer", callback, securityEngine, ref handle);												
					}

					/// <summary>
					/// Three by-value arguments; the UInt32 and the bool are boxed into the
					/// argument array.
					/// </summary>
					public static int Threading_Timer_startTimer(int handle, UInt32 dueTime, bool isHttpRequest)
					{
						return CoredllHack.Invoke<int, UInt32, bool, int>(CLASS_FULL_NAME, "Threading_Timer_startTimer", handle, dueTime, isHttpRequest);
					}

					/// <summary>
					/// Used by every PAL wrapper to find its target.
					/// </summary>
					private const string CLASS_FULL_NAME = "System.PInvoke.PAL";
				}
			}
		}

		#endregion

		/// <summary>
		/// Delegate shapes for CreateDelegate. Each name records which positions are ref or out,
		/// and those modifiers must match the target's parameters exactly or the binding is
		/// rejected.
		/// </summary>
		private delegate void CallDelegateRef123<TIn1, TIn2, TIn3>(ref TIn1 value1, ref TIn2 value2, ref TIn3 value3);
		private delegate void CallDelegateRef12<TIn1, TIn2>(ref TIn1 value1, ref TIn2 value2);
		private delegate void CallDelegateRef13<TIn1, TIn2, TIn3>(ref TIn1 value1, TIn2 value2, ref TIn3 value3);
		private delegate void CallDelegateRef1<TIn1>(ref TIn1 value1);
		private delegate void CallDelegateRef2<TIn1, TIn2>(TIn1 value1, ref TIn2 value2);
		/// <summary>
		/// Return-valued shapes follow the same rule, with TOut as the last type parameter,
		/// matching the target's return type.
		/// </summary>
		private delegate TOut InvokeDelegateOut1234<TIn1, TIn2, TIn3, TIn4, TOut>(out TIn1 value1, out TIn2 value2, out TIn3 value3, out TIn4 value4);
		private delegate TOut InvokeDelegateOut1<TIn1, TOut>(out TIn1 value1);
		private delegate TOut InvokeDelegateOut2<TIn1, TIn2, TOut>(TIn1 value1, out TIn2 value2);
		/// <summary>
		/// Shares its name with the two-argument InvokeDelegateOut2 and differs only in arity; C#
		/// allows this for generic delegates.
		/// </summary>
		private delegate TOut InvokeDelegateOut2<TIn1, TIn2, TIn3, TOut>(TIn1 value1, out TIn2 value2, TIn3 value3);
		private delegate TOut InvokeDelegateOut3<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, out TIn3 value3);
		private delegate TOut InvokeDelegateOut4<TIn1, TIn2, TIn3, TIn4, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, out TIn4 value4);
		private delegate TOut InvokeDelegateOut5<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TIn5 value5);
		private delegate TOut InvokeDelegateRef12<TIn1, TIn2, TOut>(ref TIn1 value1, ref TIn2 value2);
		private delegate TOut InvokeDelegateRef1<TIn1, TOut>(ref TIn1 value1);
		private delegate TOut InvokeDelegateRef2<TIn1, TIn2, TOut>(TIn1 value1, ref TIn2 value2);
		private delegate TOut InvokeDelegateRef3<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, ref TIn3 value3);
		private delegate TOut InvokeDelegateRef5<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, ref TIn5 value5);
	}
}
