/*
 * Runs a delegate with its arguments and returns the result as an object.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client {
    internal interface IInvokeContext {
        object Invoke(Delegate method, params object[] args);
    }
}
