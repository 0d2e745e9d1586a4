/*
 * Typed wrappers over IDialogController.TryInvoke(object[], out object). The params form discards
 * the result. The generic forms pack one to four arguments into an array and cast the returned
 * object to TOut on success, or set default(TOut) on failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
  public static class DialogControllerExtends
  {
    public static void Invoke(this IDialogController source)
    {
      if (source == null) throw new ArgumentNullException("source");
    }

    #region TryInvoke

    public static bool TryInvoke
    (
      this IDialogController source,
      params object[] args
    )
    {
      if (source == null) throw new ArgumentNullException("source");

      object result;
      // The result object is dropped, and only success is reported.
      return source.TryInvoke(args, out result);
    }

    public static bool TryInvoke<TIn1, TOut>
    (
      this IDialogController source,
      TIn1 value,
      out TOut result
    )
    {
      if (source == null) throw new ArgumentNullException("source");

      object resultValue;
      if (source.TryInvoke(new object[] { value }, out resultValue))
      {
        // The cast throws InvalidCastException if the object is not a TOut; a null result also
        // throws when TOut is a non-nullable value type.
        result = (TOut)resultValue;
        return true;
      }
      
      // On failure result is default, such as 0 for int or null for a reference type.
      result = default(TOut);
      return false;
    }


    public static bool TryInvoke<TIn1, TIn2, TOut>
    (
      this IDialogController source,
      TIn1 value1,
      TIn2 value2,
      out TOut result
    )
    {
      if (source == null) throw new ArgumentNullException("source");

      object resultValue;
      // Arguments go in as declared: value1 first, then value2.
      if (source.TryInvoke(new object[] { value1, value2 }, out resultValue))
      {
        result = (TOut)resultValue;
        return true;
      }

      result = default(TOut);
      return false;
    }


    public static bool TryInvoke<TIn1, TIn2, TIn3, TOut>
    (
      this IDialogController source,
      TIn1 value1,
      TIn2 value2,
      TIn3 value3,
      out TOut result
    )
    {
      if (source == null) throw new ArgumentNullException("source");

      object resultValue;
      // Three values are packed in order before the call.
      if (source.TryInvoke(new object[] { value1, value2, value3 }, out resultValue))
      {
        result = (TOut)resultValue;
        return true;
      }

      result = default(TOut);
      return false;
    }
    

    public static bool TryInvoke<TIn1, TIn2, TIn3, TIn4, TOut>
    (
      this IDialogController source,
      TIn1 value1,
      TIn2 value2,
      TIn3 value3,
      TIn4 value4,
      out TOut result
    )
    {
      if (source == null) throw new ArgumentNullException("source");

      object resultValue;
      // Same pattern with four values; the cast on success follows the same rules.
      if (source.TryInvoke(new object[] { value1, value2, value3, value4 }, out resultValue))
      {
        result = (TOut)resultValue;
        return true;
      }

      result = default(TOut);
      return false;
    }
    #endregion
  }
}
