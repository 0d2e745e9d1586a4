/*
 * Runs a list of startup tasks, read from XML as InvokeActivity items, in parallel on the thread
 * pool, and blocks until all of them have finished. Workers share the pending list _Invoked and
 * the first error _Failure, both guarded by _InvokedLock. Each finished task removes itself, and
 * the last removal sets the wait event. A failure is rethrown only after every task has ended.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Configuration
{
  public class Startup : InvokableXmlConvertible, IEnumerable<IInvokableXmlConvertible>
  {
    private List<IInvokableXmlConvertible> _InternalCollection;
    private List<IInvokableXmlConvertible> _Invoked;
    private ManualResetEvent _WaitEvent;

    private Object _InvokedLock = new Object();
    private Exception _Failure;

    public Startup()
    {
      _InternalCollection = new List<IInvokableXmlConvertible>();
    }

    public IEnumerator<IInvokableXmlConvertible> GetEnumerator()
    {
      return _InternalCollection.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public override void Invoke()
    {
      using (_WaitEvent = new ManualResetEvent(false))
      {
        lock (_InvokedLock)
        {
          // A copy is taken so that workers removing entries never alter _InternalCollection.
          _Invoked = new List<IInvokableXmlConvertible>(_InternalCollection);
          _Failure = null;
        }
        // With no tasks, no worker would ever set the event, and WaitOne would block forever.
        if (_Invoked.Count == 0)
          return;
        foreach (var item in _InternalCollection)
          System.Threading.ThreadPool
            .QueueUserWorkItem((x) => { Invoke(item); });
        // With three tasks the pending count drops 3, 2, 1, 0, and only the removal that reaches 0
        // releases this wait.
        _WaitEvent.WaitOne();
        // Only the first exception is kept, and any later ones are dropped.
        if (_Failure != null)
          throw new InvalidOperationException("A startup task failed.", _Failure);
      }
    }

    private void Invoke(IInvokableXmlConvertible item)
    {
      // If a task throws, the first failure is kept for the caller and its entry is still removed.
      try
      {
        item.Invoke();
      }
      catch (Exception ex)
      {
        lock (_InvokedLock)
          if (_Failure == null)
            _Failure = ex;
      }
      finally
      {
        lock (_InvokedLock)
          if (_Invoked.Remove(item))
            if (_Invoked.Count == 0)
              _WaitEvent.Set();
      }
    }

    protected override void WriteXml(XmlWriter writer)
    {
      writer.AddItem(null, _InternalCollection);
      base.WriteXml(writer);
    }

    /// <summary>
    /// Replaces the task list with the InvokeActivity elements read from the reader.
    /// </summary>
    protected override void SetValueFromXml(XmlReader reader)
    {
      if (_InternalCollection != null)
        _InternalCollection.Clear();
      _InternalCollection = new List<IInvokableXmlConvertible>();
      _InternalCollection.AddRange(reader.ReadElementContentAsEnumerable<InvokeActivity>());
    }
  }
}
