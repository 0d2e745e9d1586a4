/*
 * Combines synchronous and asynchronous Invoke overloads with an InvokeRequired flag.
 */
namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
  interface IDispatcher : ISynchronousInvoke, IAsynchronousInvoke
  {
    bool InvokeRequired { get; }
  }
}
