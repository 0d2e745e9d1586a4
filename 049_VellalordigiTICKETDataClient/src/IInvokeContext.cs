/*
 * Runs a delegate with the given arguments and returns its result.
 */
namespace Vellalor.digiTICKET.Data.Client
{
    using System;
    using DataStores;

    internal interface IInvokeContext
    {
        object Invoke(Delegate method, params object[] args);
    }
}
