/*
 * Turns an IIterator into an enumerator. DoMoveNext advances the iterator and caches its value,
 * and Current and CurrentBoxed give that value only while iterating, returning default or null
 * outside that range.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	internal class Enumerator<T> : EnumeratorBase<T>
	{
		private T current;

		public override Object CurrentBoxed
		{
			get
			{
				return IsBeforeBegin || IsAfterEnd
					? null
					: (Object)this.current;
			}
		}

		public override T Current
		{
			get
			{
				return IsBeforeBegin || IsAfterEnd
					? default(T)
					: this.current;
			}
		}


		#region Constructors

		public Enumerator(IIterator<T> iterator)
			: base(iterator)
		{ }

		#endregion Constructors


		protected sealed override void DoCleanup()
		{
			this.current = default(T);
		}

		protected sealed override bool DoMoveNext()
		{
			bool moved;

			if (this.iterator.Advance())
			{
				// The value is read once per move, so repeated Current reads do not call the
				// iterator again.
				this.current = this.iterator.Get();
				moved = true;
			}
			else
				moved = false;

			return moved;
		}
	}
}
