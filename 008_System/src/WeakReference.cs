/*
 * A generic weak reference that wraps the non-generic System.WeakReference and casts its object
 * target back to T.
 */
namespace System
{
    public class WeakReference<T>
    {
        private System.WeakReference _InternalWeakReference; 

        public WeakReference(T target) {
            _InternalWeakReference = new System.WeakReference(target);
        }

        public WeakReference(T target, bool trackResurrection) {
            _InternalWeakReference = new System.WeakReference(target, trackResurrection);
        } 

        public void SetTarget(T target) {
            _InternalWeakReference.Target = target;
        }

        /// <summary>
        /// Target is read once into a local, so the null check and the cast see the same object. A
        /// null target, whether collected or set to null, gives default(T) and false.
        /// </summary>
        public bool TryGetTarget(out T target) { 
            object strongTarget = _InternalWeakReference.Target;
            if (strongTarget != null) {
                target = (T) strongTarget;
                return true; 
            }
            else {
                target = default(T);
                return false;
            } 
        }
    }
}
