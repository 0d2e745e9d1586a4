/*
 * Turns a selected index into a selected item and back. If the component has an items-source
 * adapter with a non-null source, lookups go against that source, so callers see source objects
 * instead of component items; otherwise the subclass's GetElementAt and GetIndexOf work on the
 * component directly. Both directions, and the item passed with SelectedItemChanged, are computed
 * through InvokeSync.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class SelectedItemFromIndexAdapterBase<TComponent> : SelectedIndexAdapterBase<TComponent>, ISelectedItemAdapter, IDisposable
		where TComponent : IComponent
	{
		protected abstract object GetElementAt(TComponent component, int index);

		protected abstract int GetIndexOf(TComponent component, object value);

		public event EventHandler<ValueChangedEventArgs> SelectedItemChanged;

		public IEqualityComparer ItemComparer { get; set; }

		public object SelectedItem
		{
			get
			{
				return InvokeSync(new Func<TComponent, int, object>(GetTransformedElementAt), new object[] { Component, base.SelectedIndex });
			}
			set
			{
				base.SelectedIndex = (int)InvokeSync(new Func<TComponent, object, int>(GetIndexOfTransformed), new object[] { Component, value });
			}
		}

		/// <summary>
		/// A null item maps to -1, which clears the selection.
		/// </summary>
		private int GetIndexOfTransformed(TComponent component, object value)
		{
			if (value == null)
			{
				return -1;
			}
			IItemsSourceAdapter result;
			IEnumerable itemsSource;
			if (TrGetItemsSourceAdapter(component, out result) && (itemsSource = result.ItemsSource) != null)
			{
				return itemsSource.GetIndexOf(value);
			}
			return GetIndexOf(component, value);
		}

		/// <summary>
		/// The index -1 maps to a null item, matching the no-selection value set up in
		/// SelectedIndexAdapterBase.
		/// </summary>
		private object GetTransformedElementAt(TComponent component, int index)
		{
			if (index == -1)
			{
				return null;
			}
			IItemsSourceAdapter result;
			IEnumerable itemsSource;
			if (((IExtensibleObject<IExtensibleProxy>)ExtensibleProxyManager.GetOrAddProxy(component)).Extensions.TryFind(out result) && (itemsSource = result.ItemsSource) != null)
			{
				return itemsSource.GetElementAt(index);
			}
			return GetElementAt(component, index);
		}

		/// <summary>
		/// The base handler runs first, so index-change subscribers are notified before
		/// SelectedItemChanged, which carries the item resolved for the new index.
		/// </summary>
		protected override void OnSelectedChanged(int oldValue, int newValue)
		{
			base.OnSelectedChanged(oldValue, newValue);
			EventHandler<ValueChangedEventArgs> selectedItemChanged = this.SelectedItemChanged;
			if (selectedItemChanged != null)
			{
				selectedItemChanged(this, new ValueChangedEventArgs(InvokeSync(new Func<TComponent, int, object>(GetTransformedElementAt), new object[] { Component, newValue })));
			}
		}

		/// <summary>
		/// Looks up an items-source adapter among the extensions of the proxy obtained by
		/// GetOrAddProxy for the component.
		/// </summary>
		private static bool TrGetItemsSourceAdapter(TComponent component, out IItemsSourceAdapter result)
		{
			return ((IExtensibleObject<IExtensibleProxy>)ExtensibleProxyManager.GetOrAddProxy(component)).Extensions.TryFind(out result);
		}
	}
}
