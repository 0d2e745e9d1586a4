/*
 * Adds a typed layer over the non-generic PagedDataProviderAsync. The base class's untyped
 * completion call is routed through a sealed override into a typed overload, which raises the
 * typed GetPageCompleted event and then forwards to the base class.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Data.DataObjects
{
	public abstract class PagedDataProviderAsync<T>
		: PagedDataProviderAsync, IPagedDataProviderAsync<T>
	{
		#region Events

		public new event EventHandler<GetPageCompletedEventArgs<T>> GetPageCompleted;

		#endregion

		#region EventHandlers

		protected virtual void OnGetPageCompleted(int pageIndex, [CanBeNull] IEnumerable<T> items, [CanBeNull] Exception error)
		{
			// Null items become an empty array. The sequence is materialized once, so the event
			// args and the base handler see the same array.
			T[] itemsArray = (items ?? new T[0]).ToArray();

			var getPageCompleted = GetPageCompleted;

			if (getPageCompleted != null)
			{
				getPageCompleted(this, new GetPageCompletedEventArgs<T>(TotalCount, pageIndex, itemsArray, error));
			}

			// A base-qualified call is non-virtual, so it reaches the base class's handler instead
			// of looping back into the sealed override.
			base.OnGetPageCompleted(pageIndex, itemsArray, error);
		}

		protected sealed override void OnGetPageCompleted(int pageIndex, IEnumerable items, Exception error)
		{
			// The cast throws InvalidCastException if items is not an IEnumerable<T>, while null
			// passes through and becomes an empty array.
			OnGetPageCompleted(pageIndex, (IEnumerable<T>)items, error);
		}

		#endregion

		#region Public Constructors

		#endregion

		#region Protected Constructors

		protected PagedDataProviderAsync()
		{
		}

		#endregion

		#region Private Constructors

		#endregion
	}
}
