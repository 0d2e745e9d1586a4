/*
 * Exposes non-public members of System.Exception as extension methods by looking each one up once
 * through reflection and invoking it on a given exception. The static constructor finds each
 * member by name with instance, non-public binding flags and stores its MethodInfo or PropertyInfo
 * in a read-only static field. Each extension method then rejects a null receiver and passes its
 * arguments through that stored handle. GetMethod and GetProperty return null when no member of
 * that name exists, so on a runtime without a member its field stays null and only the extension
 * that uses it fails, with NullReferenceException, when called. Exceptions thrown inside an
 * invoked member reach the caller wrapped in TargetInvocationException.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace System
{
    /// <summary>
    ///     Provides access to some standard but internal features of Exceptions
    /// </summary>
    internal static class ExceptionExtends
    {
        /// <summary>
        /// Reflection handles set only by the static constructor and shared by all calls; each is
        /// null when the runtime's Exception type has no member of that name.
        /// </summary>
        private static readonly MethodInfo _AddExceptionDataForRestrictedErrorInfoMethod;
        private static readonly MethodInfo _DeepCopyDynamicMethodsMethod;
        private static readonly MethodInfo _DeepCopyStackTraceMethod;
        private static readonly MethodInfo _GetMessageFromNativeResourcesMethod;
        private static readonly MethodInfo _GetStackTracesDeepCopyMethod;
        private static readonly MethodInfo _InternalPreserveStackTraceMethod;
        private static readonly PropertyInfo _IPForWatsonBucketsProperty;
        private static readonly PropertyInfo _IsTransientProperty;
        private static readonly MethodInfo _PrepForRemotingMethod;
        private static readonly PropertyInfo _RemoteStackTraceProperty;
        private static readonly MethodInfo _RestoreExceptionDispatchInfoMethod;
        private static readonly MethodInfo _SetErrorCodeMethod;
        private static readonly PropertyInfo _WatsonBucketsProperty;

        /// <summary>
        /// Runs once before the first use of any extension, so each lookup is paid for a single
        /// time. A missing member leaves null rather than throwing, but GetMethod by name alone
        /// throws AmbiguousMatchException when several overloads share the name, and that would
        /// surface as TypeInitializationException on every later call into this class.
        /// </summary>
        static ExceptionExtends()
        {
            var exceptionType = typeof(Exception);
            var type = exceptionType;

            _AddExceptionDataForRestrictedErrorInfoMethod = type.GetMethod("AddExceptionDataForRestrictedErrorInfo",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _DeepCopyDynamicMethodsMethod = type.GetMethod("DeepCopyDynamicMethods",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _DeepCopyStackTraceMethod = type.GetMethod("DeepCopyStackTrace",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _GetMessageFromNativeResourcesMethod = type.GetMethod("GetMessageFromNativeResources",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _GetStackTracesDeepCopyMethod = type.GetMethod("GetStackTracesDeepCopy",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _InternalPreserveStackTraceMethod = type.GetMethod("InternalPreserveStackTrace",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _IPForWatsonBucketsProperty = type.GetProperty("IPForWatsonBuckets",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _IsTransientProperty = type.GetProperty("IsTransient",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _PrepForRemotingMethod = type.GetMethod("PrepForRemoting",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _RemoteStackTraceProperty = type.GetProperty("RemoteStackTrace",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _RestoreExceptionDispatchInfoMethod = type.GetMethod("RestoreExceptionDispatchInfo",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _SetErrorCodeMethod = exceptionType.GetMethod("SetErrorCode",
                BindingFlags.Instance | BindingFlags.NonPublic);
            _WatsonBucketsProperty = type.GetProperty("WatsonBuckets",
                BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public static void AddExceptionDataForRestrictedErrorInfo(this Exception source,
            string restrictedError,
            string restrictedErrorReference,
            string restrictedCapabilitySid,
            object restrictedErrorObject)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The array literal mixes string and object elements, so it is inferred as object[];
            // its order must match the four parameters of the reflected method.
            _AddExceptionDataForRestrictedErrorInfoMethod.Invoke(source,
                new[]
                {
                    restrictedError, restrictedErrorReference, restrictedCapabilitySid, restrictedErrorObject
                });
        }

        public static object DeepCopyDynamicMethods(this Exception source, object currentDynamicMethods)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return _DeepCopyDynamicMethodsMethod.Invoke(source, new[] {currentDynamicMethods});
        }

        public static object DeepCopyStackTrace(this Exception source, object currentStackTrace)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return _DeepCopyStackTraceMethod.Invoke(source, new[] {currentStackTrace});
        }

        public static void GetStackTracesDeepCopy(this Exception source,
            out object currentStackTrace,
            out object dynamicMethodArray)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Two slots receive the out parameters of the reflected method: Invoke copies the
            // values the method assigns back into this array, which is why the results are read
            // from args after the call and not from a return value.
            var args = new object[2];

            _GetStackTracesDeepCopyMethod.Invoke(source, args);

            currentStackTrace = args[0];
            dynamicMethodArray = args[1];
        }

        public static void InternalPreserveStackTrace(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Invoke accepts a null argument array for a member that takes no parameters.
            _InternalPreserveStackTraceMethod.Invoke(source, null);
        }

        public static UIntPtr IPForWatsonBuckets(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Unboxes the property value; a null value throws NullReferenceException and a value
            // of another type throws InvalidCastException, rather than either yielding a default.
            return (UIntPtr) _IPForWatsonBucketsProperty.GetValue(source, null);
        }

        public static bool IsTransient(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return (bool) _IsTransientProperty.GetValue(source, null);
        }

        public static Exception PrepForRemoting(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The cast only checks the returned object's type; a null result passes through as
            // null.
            return (Exception) _PrepForRemotingMethod.Invoke(source, null);
        }

        public static string RemoteStackTrace(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return (string) _RemoteStackTraceProperty.GetValue(source, null);
        }

        public static void RestoreExceptionDispatchInfo(this Exception source,
            ExceptionDispatchInfo exceptionDispatchInfo)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Declared as object[] explicitly so the array's element type is object rather than
            // ExceptionDispatchInfo.
            _RestoreExceptionDispatchInfoMethod.Invoke(source, new object[] {exceptionDispatchInfo});
        }

        public static void SetErrorCode(this Exception source, int hr)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // hr is boxed into an object[]; an inferred int[] literal would not convert to the
            // object[] that Invoke expects.
            _SetErrorCodeMethod.Invoke(source, new object[] {hr});
        }

        public static object WatsonBuckets(this Exception source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Returned as object without a cast, so a null property value reaches the caller
            // unchanged.
            return _WatsonBucketsProperty.GetValue(source, null);
        }
    }
}
