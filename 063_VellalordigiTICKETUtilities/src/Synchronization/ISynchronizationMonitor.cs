/*
 * Declares instance methods with the same signatures as the static System.Threading.Monitor
 * methods, so locking can go through a replaceable object. As with Monitor, the ref lockTaken
 * forms suit try/finally code that calls Exit only when the flag is true.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
  public interface ISynchronizationMonitor
  {
    void Enter(Object obj);
    void Enter(Object obj, ref bool lockTaken);
    void Exit(Object obj);
    bool IsEntered(Object obj);
    bool TryEnter(Object obj);
    void TryEnter(Object obj, ref bool lockTaken);
    bool TryEnter(Object obj, int millisecondsTimeout);
    void TryEnter(Object obj, int millisecondsTimeout, ref bool lockTaken);
    bool TryEnter(Object obj, TimeSpan timeout);
    void TryEnter(Object obj, TimeSpan timeout, ref bool lockTaken);
    bool Wait(Object obj);
    bool Wait(Object obj, int millisecondsTimeout);
    bool Wait(Object obj, TimeSpan timeout);
  }
}
