/*
 * Typed wrappers over IFormController.TryInvoke for one to four arguments. Each overload rejects a
 * null source, packs its arguments into an object array in parameter order, and calls the untyped
 * TryInvoke. On success the returned object is cast to TOut. On failure result is default(TOut),
 * and error is whatever the controller reported.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public static class FormControllerExtends
    {
        public static bool TryInvoke<TIn1, TOut>(this IFormController source, ViewContext context, TIn1 value, out Exception error, out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Arguments are boxed into the array, so the controller receives value types as
            // objects.
            if (source.TryInvoke(context, new object[] { value}, out error, out object outValue))
            {
                // The cast throws InvalidCastException for a wrong type, and
                // NullReferenceException when a null comes back for a non-nullable value type.
                result = (TOut)outValue;
                return true;
            }
            else
            {
                result = default(TOut);
                return false;
            }
        }

        public static bool TryInvoke<TIn1, TIn2, TOut>(this IFormController source, ViewContext context, TIn1 value1, TIn2 value2, out Exception error, out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (source.TryInvoke(context, new object[] { value1, value2 }, out error, out object outValue))
            {
                result = (TOut)outValue;
                return true;
            }
            else
            {
                result = default(TOut);
                return false;
            }
        }

        public static bool TryInvoke<TIn1, TIn2, TIn3, TOut>(this IFormController source, ViewContext context, TIn1 value1, TIn2 value2, TIn3 value3, out Exception error, out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (source.TryInvoke(context, new object[] { value1, value2, value3}, out error, out object outValue))
            {
                result = (TOut)outValue;
                return true;
            }
            else
            {
                result = default(TOut);
                return false;
            }
        }

        public static bool TryInvoke<TIn1, TIn2, TIn3, TIn4, TOut>(this IFormController source, ViewContext context, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out Exception error, out TOut result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (source.TryInvoke(context, new object[] { value1, value2, value3, value4 }, out error, out object outValue))
            {
                result = (TOut)outValue;
                return true;
            }
            else
            {
                result = default(TOut);
                return false;
            }
        }
    }
}
