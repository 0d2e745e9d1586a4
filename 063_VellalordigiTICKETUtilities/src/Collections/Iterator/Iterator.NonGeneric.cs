using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator
{
	/// <summary>
	/// Provides an enumerator implementation.
	/// </summary>
	/// <remarks>
	/// Based on the <see href="http://msdn2.microsoft.com/en-us/library/system.collections.ienumerator.aspx">IEnumerator</see> object, this is a 
	/// non-disposable base implementation to howto iterator objects that ensures enumerator scalability. 
	/// This implementation protects against the <see href="http://msdn.microsoft.com/en-us/library/system.invalidoperationexception.aspx">InvalidOperationException</see> 
	/// that is thrown when enumerator objects are used across threads, without creating new enumerator instances, which are error(s) usually encountered with the use of the 
	/// <see href="http://msdn2.microsoft.com/en-us/library/015db827.aspx">yield</see> keyword; a requirement in order to get IDE Intellisense support.
	/// <para>NOTE: This implementation does not support <see cref="Reset"/>.</para>
	/// </remarks>
#if !SILVERLIGHT
    [Serializable]
#endif
	public abstract class Iterator : IEnumerable, IEnumerator
	{
		private int _InitialThreadId = Thread.CurrentThread.ManagedThreadId;

		/// <summary>
		/// Provides a non-zero value if the enumerator has been used.
		/// </summary>
		protected int IsUsed;
		private int _Lock;

		/// <summary>
		/// Creates a duplicate enumerator.
		/// </summary>
		protected abstract Iterator Clone();

		/// <summary>
		/// Tries to get the current value and returns a value indicating whether the end of the iteration has been reached.
		/// </summary>
		protected abstract bool TryMoveNext(out object current);

		/// <summary>
		/// Creates a new enumerator instance. This method is threadsafe.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			Iterator iterator;
			if ((Thread.CurrentThread.ManagedThreadId == _InitialThreadId)
				&& (Interlocked.CompareExchange(ref IsUsed, 1, 0) == 0))
			{
				iterator = this;
			}
			else
			{
				iterator = Clone();
				iterator.IsUsed = 1;
			}
			return iterator;
		}

		/// <summary>
		/// Gets the current value of the enumerator.
		/// </summary>
		public object Current { get; private set; }

		/// <summary>
		/// Advances to the next value of the enumerator.
		/// </summary>
		public bool MoveNext()
		{
			bool hasMoreItems = false;
			if (Interlocked.CompareExchange(ref _Lock, 1, 0) == 0)
			{
				try
				{
					object current;
					if (TryMoveNext(out current))
					{
						hasMoreItems = true;
						Current = current;
					}
					else
					{
						Current = null;
					}
				}
				finally
				{
					Interlocked.Exchange(ref _Lock, 0);
				}
			}
			return hasMoreItems;
		}

		/// <summary>
		/// Not Supported.
		/// </summary>
		public virtual void Reset()
		{
			throw new NotSupportedException();
		}
	}
}
