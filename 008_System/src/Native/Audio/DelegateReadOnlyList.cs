/*
 * Presents a read-only list whose count and items come from two reflected methods invoked on an
 * owner that is held only weakly. Every Count read and every index read invokes the method again,
 * so the list always shows the owner's current state. Once the owner has been collected, any
 * access throws ObjectDisposedException. A null owner passes null as the invocation target, as for
 * static methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace System.Native.Audio
{
    internal class DelegateReadOnlyList<T> : IReadOnlyList<T>
	{
		readonly MethodInfo _GetCountMethod;
		readonly MethodInfo _GetItemMethod;

		WeakReference _WeakOwner;
        
		object Owner
		{
			get
			{
				if (_WeakOwner == null)
					return null;

				if (!_WeakOwner.IsAlive)
					throw new ObjectDisposedException(typeof(DelegateReadOnlyList<T>).Name);

				return _WeakOwner.Target;
			}
		}

		#region Constructor(s)

		public DelegateReadOnlyList(object owner, MethodInfo getCountMethod, MethodInfo getItemMethod)
		{
			_GetCountMethod = getCountMethod;
			_GetItemMethod = getItemMethod;

			if (owner != null)
				_WeakOwner = new WeakReference(owner);
		}

		#endregion

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Count is read again on each iteration, so a source that shrinks during enumeration
			// ends the loop early.
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}

		public int Count
		{
			get { return (int)_GetCountMethod.Invoke(this.Owner, new object[0]); }
		}

		public T this[int index]
		{
			// The index is boxed into the argument array, and the returned object is cast to T,
			// which throws if the method returns another type.
			get { return (T)_GetItemMethod.Invoke(this.Owner, new object[] { index }); }
		}
	}
}
