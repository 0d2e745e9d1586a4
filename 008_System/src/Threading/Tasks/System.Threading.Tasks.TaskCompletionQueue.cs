/*
 * Holds completion callbacks without locks. The first callback goes into a single field claimed by
 * compare-exchange, and later ones go into a lazily created ConcurrentOrderedList. Remove and
 * TryGetNextCompletion check the single slot before the list, so the slot's item is handed out
 * first.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace System.Threading.Tasks
{
    internal struct TaskCompletionQueue<TCompletion>
        where TCompletion : class
    {
        private TCompletion _Single;
        private ConcurrentOrderedList<TCompletion> _Completed;

        public bool HasElements
        {
            get
            {
                return (_Single != null || (_Completed != null && _Completed.Count != 0));
            }
        }

        /// <summary>
        /// Add the complete callback
        /// </summary>
        public void Add(TCompletion continuation)
        {
            // If another thread claims the single slot first, the compare-exchange fails and the
            // callback goes to the list instead.
            if (_Single == null && Interlocked.CompareExchange(ref _Single, continuation, null) == null)
            {
            }
            else
            {
                if (_Completed == null)
                {
                    // Racing threads may each build a list, but only the first one is stored, so
                    // all adds land in the same instance.
                    Interlocked.CompareExchange(ref _Completed, new ConcurrentOrderedList<TCompletion>(), null);
                }
                _Completed.TryAdd(continuation);
            }
        }
        /// <summary>
        /// Remove the specified completion
        /// </summary>
        public bool Remove(TCompletion continuation)
        {
            var t = _Single;
            if (t != null && t == continuation && Interlocked.CompareExchange(ref _Single, null, continuation) == continuation)
            {
                return true;
            }
            else if (_Completed != null)
            {
                return _Completed.TryRemove(continuation);
            }

            return false;
        }

        /// <summary>
        /// Try to get the next completed continuation
        /// </summary>
        public bool TryGetNextCompletion(out TCompletion continuation)
        {

            continuation = null;
            // Exchange lets only one caller take the slot's item; a caller that loses this race
            // goes on to pop from the list.
            if (((_Single != null && null != (continuation = Interlocked.Exchange(ref _Single, null))) ||
                (_Completed != null && _Completed.TryPop(out continuation))))
            {
                return true;
            }

            return false;
        }

    }
}
