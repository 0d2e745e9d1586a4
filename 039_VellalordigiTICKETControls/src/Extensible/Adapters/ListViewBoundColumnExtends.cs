/*
 * Converts column settings from configuration into data bindings and list-view column objects. The
 * list versions apply the single-item converters and copy the results into a list right away. Text
 * alignment is parsed from its string form with EnumHelper.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ListViewBoundColumnExtends
	{
		public static IDataBinding AsDataBinding(this ConfigurationSettings.ColumnInfoSettings source)
		{
			if (source == null) { throw new ArgumentNullException("source"); }

			// The binding is built from the settings' Binding string alone.
			return new DataBinding(source.Binding);
		}

		public static IEnumerable<IDataBinding> AsDataBindings(this IEnumerable<ConfigurationSettings.ColumnInfoSettings> source)
		{
			if (source == null) { throw new ArgumentNullException("source"); }

			// ToList runs the conversion immediately, so a null element throws
			// ArgumentNullException here rather than later during enumeration.
			return source.Select(AsDataBinding).ToList();
		}

		public static IListViewColumn AsListViewColumn(this ConfigurationSettings.ColumnInfoSettings source)
		{
			if (source == null) { throw new ArgumentNullException("source"); }

			// Header, width and alignment come from the settings; ImageIndex keeps the constructor
			// default of -1.
			return new ListViewColumn()
			       {
				       Text = source.Header,
				       Width = source.Width,
				       TextAlign = EnumHelper.Parse<HorizontalAlignment>(source.TextAlignment)
			       };
		}

		public static IEnumerable<IListViewColumn> AsListViewColumns(this IEnumerable<ConfigurationSettings.ColumnInfoSettings> source)
		{
			if (source == null) { throw new ArgumentNullException("source"); }

			return source.Select(AsListViewColumn).ToList();
		}

		private class ListViewBoundColumn :
			IListViewBoundColumn
		{
			/// <summary>
			/// Defaults are no image (-1), a width of 60 and left alignment.
			/// </summary>
			public ListViewBoundColumn()
			{
				ImageIndex = -1;
				Width = 60;
				TextAlign = HorizontalAlignment.Left;
			}

			public IDataBinding Binding { get; set; }
			public int ImageIndex { get; set; }
			public string Text { get; set; }
			public HorizontalAlignment TextAlign { get; set; }
			public int Width { get; set; }
		}

		private class ListViewColumn :
			IListViewColumn
		{
			public ListViewColumn()
			{
				ImageIndex = -1;
				Width = 60;
				TextAlign = HorizontalAlignment.Left;
			}

			public int ImageIndex { get; set; }
			public string Text { get; set; }
			public HorizontalAlignment TextAlign { get; set; }
			public int Width { get; set; }
		}
	}
}
