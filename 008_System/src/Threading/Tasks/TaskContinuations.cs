/*
 * Defines the continuation objects that a task runs when an antecedent finishes, each implementing
 * IContinuation.Execute in a different way. TaskContinuation decides from the antecedent's final
 * status whether a dependent task is cancelled, run inline or scheduled. The awaiter and context
 * continuations choose between calling an action directly and posting it elsewhere. The WhenAll
 * and WhenAny types are shared by several tasks and fold their outcomes into one owner task.
 * ManualResetContinuation turns completion into a signalled event that a thread can wait on.
 */
using System;
using System.Collections.Generic;
using System.Native;
using System.Runtime.CompilerServices;
using System.Threading;

namespace System.Threading.Tasks
{
    /// <summary>
    /// Links a continuation task to its antecedent; the task's ContinuationAncestor is the task
    /// whose status is checked.
    /// </summary>
    internal class TaskContinuation : IContinuation
    {
        private readonly Task _Task;
        private readonly TaskContinuationOptions _ContinuationOptions;

        public TaskContinuation(Task task, TaskContinuationOptions continuationOptions)
        {
            this._Task = task;
            this._ContinuationOptions = continuationOptions;
        }

        /// <summary>
        /// A failed status check both cancels and disposes the continuation task, so it never runs.
        /// A task that has already completed is left alone. Otherwise ExecuteSynchronously decides
        /// between running inline on the task's own scheduler and queueing it.
        /// </summary>
        public void Execute()
        {
            if (!this.ContinuationStatusCheck(_ContinuationOptions))
            {
                this._Task.CancelReal();
                this._Task.Dispose();
                return;
            }
            if (_Task.IsCompleted)
            {
                return;
            }
            if ((_ContinuationOptions & TaskContinuationOptions.ExecuteSynchronously) != 0)
            {
                _Task.RunSynchronouslyCore(_Task.Scheduler, false);
            }
            else
            {
                _Task.Schedule(false);
            }
        }

        /// <summary>
        /// Returns false only when the antecedent's status rules the continuation out. None, and
        /// any value below 0x10000, always pass.
        /// </summary>
        private bool ContinuationStatusCheck(TaskContinuationOptions kind)
        {
            if (kind == TaskContinuationOptions.None)
            {
                return true;
            }

            int options = (int) kind;
            var status = _Task.ContinuationAncestor.Status;
            if (options >= 0x10000)
            {
                // After masking, kind is compared with single status options only. Any value that
                // matches none of the cases below, or a status other than Canceled, Faulted or
                // RanToCompletion, falls through and returns true.
                kind &= (TaskContinuationOptions) (-524296);
                switch (status)
                {
                    case TaskStatus.Canceled:
                        switch (kind)
                        {
                            case TaskContinuationOptions.NotOnCanceled:
                            case TaskContinuationOptions.OnlyOnFaulted:
                            case TaskContinuationOptions.OnlyOnRanToCompletion:
                                return false;
                        }
                        break;

                    case TaskStatus.Faulted:
                        switch (kind)
                        {
                            case TaskContinuationOptions.NotOnFaulted:
                            case TaskContinuationOptions.OnlyOnCanceled:
                            case TaskContinuationOptions.OnlyOnRanToCompletion:
                                return false;
                        }
                        break;

                    case TaskStatus.RanToCompletion:
                        switch (kind)
                        {
                            case TaskContinuationOptions.NotOnRanToCompletion:
                            case TaskContinuationOptions.OnlyOnCanceled:
                            case TaskContinuationOptions.OnlyOnFaulted:
                                return false;
                        }
                        break;
                }
            }
            return true;
        }
    }

    internal class AwaiterActionContinuation : IContinuation
    {
        private readonly Action _Action;

        public AwaiterActionContinuation (Action action)
        {
            this._Action = action;
        }

        /// <summary>
        /// Runs the action inline only when there is no custom SynchronizationContext (null, or the
        /// plain base type) and the current scheduler is the default one. Otherwise the action is
        /// queued to the thread pool rather than run on the completing thread.
        /// </summary>
        public void Execute()
        {
            if ((SynchronizationContext.Current == null || SynchronizationContext.Current.GetType() == typeof(SynchronizationContext)) && TaskScheduler.IsDefault)
            {
                _Action();
                return;
            }

            ThreadPool.QueueUserWorkItem(x => _Action());
        }
    }

    internal class SchedulerAwaitContinuation : IContinuation
    {
        private readonly Task _Task;

        public SchedulerAwaitContinuation(Task task)
        {
            this._Task = task;
        }

        /// <summary>
        /// Passes true here, where TaskContinuation passes false, when running the task on its own
        /// scheduler.
        /// </summary>
        public void Execute()
        {
            _Task.RunSynchronouslyCore(_Task.Scheduler, true);
        }
    }

    internal class SynchronizationContextContinuation : IContinuation
    {
        private readonly Action _Action;
        private readonly SynchronizationContext _Ctx;

        public SynchronizationContextContinuation(Action action, SynchronizationContext ctx)
        {
            this._Action = action;
            this._Ctx = ctx;
        }

        /// <summary>
        /// Invokes the action directly when already on the captured context. Otherwise it posts it,
        /// with the action passed as the state object and cast back inside the callback.
        /// </summary>
        public void Execute()
        {
            if (_Ctx == SynchronizationContext.Current)
            {
                _Action();
            }
            else
            {
                _Ctx.Post(l => ((Action) l).Invoke(), _Action);
            }
        }
    }

    /// <summary>
    /// One instance is registered on every task in the list and counts completions down to zero.
    /// </summary>
    internal sealed class WhenAllContinuation : IContinuation
    {
        private readonly Task _Owner;
        private readonly IList<Task> _Tasks;

        /// <summary>
        /// Starts at the task count; each Execute decrements it atomically. Only the call that
        /// reaches zero goes on, so the outcome is computed once, after the last task finishes.
        /// </summary>
        private int _Counter;


        public WhenAllContinuation(Task owner, IList<Task> tasks)
        {
            this._Owner = owner;
            _Counter = tasks.Count;
            _Tasks = tasks;
        }

        public void Execute()
        {
            if ( Interlocked.Decrement(ref _Counter) != 0)
                return;

            _Owner.Status = TaskStatus.Running;

            // Faults take precedence over cancellation, and cancellation over success. Every
            // faulted task's inner exceptions are flattened into one AggregateException.
            bool canceled = false;
            List<Exception> exceptions = null;

            foreach (Task t in _Tasks)
            {
                if (t.IsFaulted)
                {
                    if (exceptions == null)
                    {
                        exceptions = new List<Exception>();
                    }

                    exceptions.AddRange(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    canceled = true;
                }
            }

            if (exceptions != null)
            {
                _Owner.TrySetException(new AggregateException(exceptions), false, false);
            }
            else if (canceled)
            {
                _Owner.CancelReal();
            }
            else
                _Owner.Finish();
        }
    }

    /// <summary>
    /// Same countdown as the non-generic version, but a successful outcome also delivers each
    /// task's result at its index.
    /// </summary>
    internal sealed class WhenAllContinuation<TResult> : IContinuation
    {
        private readonly Task<TResult[]> _Owner;
        private readonly IList<Task<TResult>> _Tasks;

        private int _Counter;


        public WhenAllContinuation(Task<TResult[]> owner, IList<Task<TResult>> tasks)
        {
            this._Owner = owner;
            _Counter = tasks.Count;
            _Tasks = tasks;
        }

        public void Execute()
        {
            if (Interlocked.Decrement(ref _Counter) != 0)
                return;

            bool canceled = false;
            List<Exception> exceptions = null;
            TResult[] result = null;

            for (int i = 0; i < _Tasks.Count; ++i)
            {
                var t = _Tasks[i];

                if (t.IsFaulted)
                {
                    if (exceptions == null)
                    {
                        exceptions = new List<Exception>();
                    }

                    exceptions.AddRange(t.Exception.InnerExceptions);
                }
                else if (t.IsCanceled)
                {
                    canceled = true;
                }
                else
                {
                    // The array is allocated at the first successful task, unless an earlier task
                    // already faulted or was cancelled, since the owner will not get a result
                    // then. For example, with tasks A (ok), B (ok) and C (ok), result becomes
                    // [A.Result, B.Result, C.Result].
                    if (result == null)
                    {
                        if (canceled || exceptions != null) // Faulted or canceled
                            continue;

                        result = new TResult[_Tasks.Count];
                    }

                    result[i] = t.Result;
                }
            }

            if (exceptions != null)
            {
                _Owner.TrySetException(new AggregateException(exceptions), false, false);
            }
            else if (canceled)
            {
                _Owner.CancelReal();
            }
            else
                _Owner.TrySetResult(result);
        }
    }

    /// <summary>
    /// Registered on every task in the list. The first Execute wins, and the owner's result is the
    /// task itself, not its value.
    /// </summary>
    internal sealed class WhenAnyContinuation<T> : IContinuation where T : Task
    {
        private readonly Task<T> _Owner; 
        private readonly IList<T> _Tasks;

        private AtomicBooleanValue _Executed;


        public WhenAnyContinuation(Task<T> owner, IList<T> tasks)
        {
            this._Owner = owner;
            _Tasks = tasks;
        }

        public void Execute()
        {
            // TryRelaxedSet lets only one caller through; later completions return here without
            // touching the owner.
            if (!_Executed.TryRelaxedSet())
            {
                return;
            }

            bool alreadySet = false;
            // Detaches this continuation from tasks that are still running. The owner gets the
            // first task in list order that is complete at this moment, which need not be the one
            // that triggered the call.
            foreach (T t in _Tasks)
            {
                if (!t.IsCompleted)
                {
                    t.RemoveContinuation(this);
                } 
                else if (alreadySet)
                {
                    continue;
                }
                else
                {
                    _Owner.TrySetResult(t);
                    alreadySet = true;
                }
            }
        }
    }

    /// <summary>
    /// Execute sets the event so a thread waiting on Event is released when the task completes.
    /// Whoever creates the instance disposes it to free the event.
    /// </summary>
    internal sealed class ManualResetContinuation : IContinuation, IDisposable
    {
        private readonly ManualResetEventSlim _Evt;

        public ManualResetEventSlim Event
        {
            get {
                return _Evt;
            }
        }

        public ManualResetContinuation()
        {
            _Evt = new ManualResetEventSlim();
        }

        public void Execute()
        {
            _Evt.Set();
        }
        
        public void Dispose()
        {
            _Evt.Dispose();
        }
    }
}
