/*
 * Holds a task's fault together with whether it was observed. When the holder is finalized with a
 * fault still unobserved, it reports that fault through the scheduler's unobserved event.
 */
using System.Collections.Concurrent;

namespace System.Threading.Tasks
{
    /// <summary>
    /// Wrapper object for holding all exceptions for a task
    /// </summary>
    internal class TaskExceptionSlot
    {
        public volatile AggregateException Exception;
        public volatile Boolean Observed;

        public ConcurrentQueue<AggregateException> ChildExceptions;

        private Task _Parent;

        public TaskExceptionSlot(Task parent)
        {
            this._Parent=parent;
        }

        /// <summary>
        /// If no handler marks the fault observed, it is rethrown on the finalizer thread, which
        /// under the runtime's default policy ends the process.
        /// </summary>
        ~TaskExceptionSlot()
        {
            if(Exception!=null&&!Observed)
            {
                var eventArgs=TaskScheduler.FireUnobservedEvent(_Parent,Exception);
                if(!eventArgs.Observed)
                {
                    throw Exception;
                }
            }
        }
    }
}
