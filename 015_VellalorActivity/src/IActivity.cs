/*
 * A running activity that works against a repository, can be cancelled, reports Completed and must
 * be disposed.
 */
using System;

using Vellalor.Activity.ActivityFlows;
using Vellalor.Activity.Repositories;

namespace Vellalor.Activity
{
  public interface IActivity : IDisposable
  {
    event EventHandler<ActivityCompletedEventArgs> Completed;

    void Invoke(IRepository repository);

    void Cancel();
  }
}
