/*
 * Layout component for headered layouts that exposes its layout as IHeaderedLayout and supplies a
 * header view lazily. The first read of HeaderView looks up the views registered for the layout in
 * HeaderViewStore.Default and caches the first one. Setting HeaderView to a different value calls
 * the virtual OnHeaderViewChanged for subclasses. The cache filled by the getter does not raise
 * that call.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
	using Vellalor.digiTICKET.UserInterface.Components.Stores;

	using System;
	using System.Collections.Generic;
	using System.Diagnostics.Contracts;
	using System.Linq;

	internal class HeaderedLayoutComponent : LayoutComponent, IHeaderedLayoutComponent
	{
		#region Fields

		private object _HeaderView;

		#endregion

		#region Properties

		protected object HeaderView
		{
			get
			{
				// A null cache triggers the lookup again, so setting HeaderView to null makes the
				// next read look it up anew.
				if (_HeaderView == null)
					_HeaderView = GetHeaderView(Layout);
				return _HeaderView;
			}
			set
			{
				if (!Equals(_HeaderView, value))
				{
					var oldValue = _HeaderView;
					_HeaderView = value;
					OnHeaderViewChanged(oldValue, value);
				}
			}
		}

		protected IHeaderedLayout Layout
		{
			get
			{
				return (IHeaderedLayout)base.Layout;
			}
		}

		#endregion

		#region Constructors

		internal HeaderedLayoutComponent(IHeaderedLayout layout)
			: base(layout)
		{
		}

		#endregion

		#region Implementation of IHeaderedLayoutComponent

		[Pure]
		object IHeaderedLayoutComponent.HeaderView
		{
			get
			{
				return HeaderView;
			}
		}

		[Pure]
		IHeaderedLayout IHeaderedLayoutComponent.Layout
		{
			get
			{
				return Layout;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Hook for subclasses; it runs only on a real change made through the setter.
		/// </summary>
		protected virtual void OnHeaderViewChanged(object oldValue, object newValue)
		{
		}

		private static object GetHeaderView(IHeaderedLayout layout)
		{
			IEnumerable<ILayoutView> headerViews;
			// Throws when the store has nothing for the layout; First also throws if the returned
			// sequence is empty.
			if (!HeaderViewStore.Default.TryGetItems(layout, out headerViews))
				throw new InvalidOperationException("Unable to locate header view");

			return headerViews.First();
		}

		#endregion
	}
}
