/*
 * Extension overloads that turn several delegate shapes into the single-function
 * IDeviceInterfaceElement.TryRead, which passes the element's SafeHandle to a function and reports
 * through out. Extra arguments are captured in closures. The try-style variants record the inner
 * delegate's result in a captured flag, so they succeed only when both the element read and the
 * inner read succeed. Each overload throws ArgumentNullException for a null source or delegate
 * before reading anything.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    static class DeviceInterfaceElementExtends
    {
        public static bool TryRead<TIn, TOut>(
                                            this IDeviceInterfaceElement source,
                                            Func<SafeHandle, TIn, TOut> getValueDelegate,
                                            TIn value,
                                            out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (getValueDelegate == null)
            {
                throw new ArgumentNullException(nameof(getValueDelegate));
            }

            // The value is captured and passed to the delegate together with the handle; the
            // element's TryRead result is returned unchanged.
            return source.TryRead(x => getValueDelegate(x, value), out result);
        }

        public static bool TryRead<TOut>(
                                        this IDeviceInterfaceElement source,
                                        TryReadDelegate<TOut> tryRead,
                                        out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (tryRead == null)
            {
                throw new ArgumentNullException(nameof(tryRead));
            }

            // When the inner try-read returns false, the lambda produces default(TOut) and the
            // call reports failure.
            bool read = true;
            // read starts as true, so if the element never invokes the lambda the outcome depends
            // on success alone. For example, if the element read succeeds but tryRead returns
            // false, success is true, read is false, the method returns false and result is
            // default.
            var success = source.TryRead(x => (read = tryRead(x, out var r)) ? r : default(TOut), out result);
            return success && read;
        }

        public static bool TryRead<TIn, TOut>(
                                        this IDeviceInterfaceElement source,
                                        TryReadDelegate<TIn, TOut> tryRead,
                                        TIn value,
                                        out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (tryRead == null)
            {
                throw new ArgumentNullException(nameof(tryRead));
            }

            bool read = true;
            // Same flag pattern as the single-delegate overload, with value captured for the inner
            // call.
            var success = source.TryRead(x => (read = tryRead(x, value, out var r)) ? r : default(TOut), out result);
            return success && read;
        }

        public static bool TryRead<TIn1, TIn2, TOut>(
                                        this IDeviceInterfaceElement source,
                                        TryReadDelegate<TIn1, TIn2, TOut> tryRead,
                                        TIn1 value1,
                                        TIn2 value2,
                                        out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (tryRead == null)
            {
                throw new ArgumentNullException(nameof(tryRead));
            }

            bool read = true;
            // Same flag pattern, with both values captured; result is default whenever the inner
            // read fails.
            var success = source.TryRead(x => (read = tryRead(x, value1, value2, out var r)) ? r : default(TOut), out result);
            return success && read;
        }
    }
}
