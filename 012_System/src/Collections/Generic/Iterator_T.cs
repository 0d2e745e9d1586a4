/*
 * Base for hand-written iterators where one object is both the sequence and its enumerator.
 * Subclasses supply Current, MoveNext, Reset and Clone, and the explicit interface members forward
 * to them. GetEnumerator reuses the object or takes a Clone, then marks the result as iterating.
 * Enumerable<TSource> is simpler: every GetEnumerator call returns a fresh CreateEnumerator
 * result.
 */
using System.Threading;

namespace System.Collections.Generic
{
    internal abstract class Iterator<TSource> : Disposable, IEnumerable<TSource>, IEnumerator<TSource>
    {
        private int _ThreadId;
        private IteratorState _State = IteratorState.BeforeBegin;
        protected abstract TSource Current { get; set; }
        protected abstract void Reset();
        protected abstract bool MoveNext();
        protected abstract Iterator<TSource> Clone();
        protected Iterator() : base() { _ThreadId = Thread.CurrentThread.ManagedThreadId; }

        public IEnumerator<TSource> GetEnumerator()
        {
            Iterator<TSource> enumerator;

            // The object hands itself out only while no enumeration has started and only on its
            // constructing thread; any other call gets a Clone, so two loops never share one
            // cursor.
            if (_State == IteratorState.BeforeBegin && _ThreadId == Thread.CurrentThread.ManagedThreadId) { enumerator = this; }
            else { enumerator = Clone(); }

            enumerator._State = IteratorState.Iterating;

            return enumerator;
        }

        Boolean IEnumerator.MoveNext() { return MoveNext(); }

        Object IEnumerator.Current { get { return Current; } }

        void IEnumerator.Reset() { Reset(); }

        TSource IEnumerator<TSource>.Current { get { return Current; } }

        IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected override void Dispose(Boolean disposing)
        {
            // Disposal drops the current element and leaves the state as Disposed, so a later
            // GetEnumerator call always clones.
            Current = default(TSource);
            _State = IteratorState.Disposed;
        }

        private enum IteratorState
        {
            BeforeBegin = 0,
            Iterating = 1,
            Disposed = -1
        }
    }

    internal abstract class Enumerable<TSource> : IEnumerable<TSource>
    {
        protected abstract IEnumerator<TSource> CreateEnumerator();

        public IEnumerator<TSource> GetEnumerator() { return CreateEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
