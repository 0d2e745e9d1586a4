namespace System
{
    /// <summary>
    /// Generic facade over the non-generic WeakReference. It adds only a cast on read.
    /// </summary>
    public class WeakReference<T>
    {
        private WeakReference _InternalWeakReference;

        public WeakReference(T target)
        {
            this._InternalWeakReference = new WeakReference(target);
        }

        public WeakReference(T target, bool trackResurrection)
        {
            this._InternalWeakReference = new WeakReference(target, trackResurrection);
        }

        public void SetTarget(T target)
        {
            // Replaces the target in place and keeps the trackResurrection choice made at
            // construction.
            this._InternalWeakReference.Target = target;
        }

        public bool TryGetTarget(out T target)
        {
            // Once the target has been collected, this returns false together with default(T).
            // The target is read once, so a collection between a liveness check and the read
            // cannot hand back null as alive.
            object strongTarget = this._InternalWeakReference.Target;
            if (strongTarget != null)
            {
                target = (T)strongTarget;
                return true;
            }
            target = default(T);
            return false;
        }
    }
}
