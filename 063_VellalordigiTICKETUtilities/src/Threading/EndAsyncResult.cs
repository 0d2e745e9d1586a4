/*
 * Delegates that take an IAsyncResult, either returning a value or also giving an Exception
 * through an out parameter.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Threading
{
  public delegate T EndAsyncResult<out T>(IAsyncResult ar);

  public delegate T EndAsyncResultWithError<out T>(IAsyncResult ar, out Exception error);
  public delegate void EndAsyncResultWithError(IAsyncResult ar, out Exception error);
}
