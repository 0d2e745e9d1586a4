/*
 * Extension methods that add, test for and remove ListViewAutoSizeColumnsBehavior<ListView> on a
 * ListView through the proxy extension methods. Each one throws ArgumentNullException on a null
 * list view before the proxy layer is touched.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public static class ListViewAutoSizeColumnsBehavior
	{
		#region Methods (3)

		public static void AddAutoSizeColumnsBehavior(this ListView source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

            source.Add<ListViewAutoSizeColumnsBehavior<ListView>>();
		}

		public static bool ContainsAutoSizeColumnsBehavior
		(this ListView source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			return source.Contains<ListViewAutoSizeColumnsBehavior<ListView>>();
		}

		public static bool RemoveAutoSizeColumnsBehavior
		(this ListView source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			return source.Remove<ListViewAutoSizeColumnsBehavior<ListView>>();
		}

		#endregion
	}
}
