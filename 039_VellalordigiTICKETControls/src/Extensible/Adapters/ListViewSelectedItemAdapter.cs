/*
 * Extension methods that attach, query and detach the selected-item adapter on a ListView through
 * ExtensibleProxyManager, each keyed by the closed type ListViewSelectedItemAdapter<ListView>. One
 * overload also subscribes a handler to SelectedItemChanged right after attaching.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ListViewSelectedItemAdapter
	{
		public static ISelectedItemAdapter AddSelectedItemAdapter(this ListView source)
		{
			return ExtensibleProxyManager.Add<ListViewSelectedItemAdapter<ListView>>(source);
		}

		public static ISelectedItemAdapter AddSelectedItemAdapter(this ListView source, EventHandler<ValueChangedEventArgs> selectedItemChangedHandler)
		{
			ISelectedItemAdapter result = source.AddSelectedItemAdapter();
			// The handler is attached by event name to the adapter through a weak event manager, so the adapter
			// does not keep the subscriber alive.
			WeakEventManager.AddHandler<ISelectedItemAdapter, EventHandler<ValueChangedEventArgs>>(result, "SelectedItemChanged", selectedItemChangedHandler);
			return result;
		}

		public static bool ContainsSelectedItemAdapter(this ListView source)
		{
			return ExtensibleProxyManager.Contains<ListViewSelectedItemAdapter<ListView>>(source);
		}

		public static bool RemoveSelectedItemAdapter(this ListView source)
		{
			return ExtensibleProxyManager.Remove<ListViewSelectedItemAdapter<ListView>>(source);
		}
	}
}
