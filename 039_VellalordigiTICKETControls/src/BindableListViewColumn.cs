/*
 * Turns column settings into ListView column headers holding a caption, a scaled width, a parsed
 * alignment and a bound data member name; Assign also swaps them into a host list view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls
{
	public class BindableListViewColumn : ColumnHeader
	{
		public string DataMember { get; set; }

		public string Header
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		#region Text Property Overrides

		/// <summary>
		/// Hides the inherited Text from code typed as this class so the caption goes through
		/// Header; a reference typed as ColumnHeader still reaches it.
		/// </summary>
		private new string Text { get { return base.Text; } set { base.Text = value; } }

		#endregion


		public BindableListViewColumn(ConfigurationSettings.ColumnInfoSettings column)
		{
			if (column == null) throw new ArgumentNullException("column");
			Header = column.Header;
			Width = Display.ScaleWidth(column.Width);
			TextAlign = EnumHelper.Parse<HorizontalAlignment>(column.TextAlignment);
			DataMember = column.Binding;

		}

		public static IEnumerable<BindableListViewColumn> Create(IEnumerable<ConfigurationSettings.ColumnInfoSettings> columns)
		{
			if (columns == null) throw new ArgumentNullException("columns");
			return columns.Select(x => new BindableListViewColumn(x)).ToArray();
		}

		public static IEnumerable<BindableListViewColumn> Assign(ListView columnHost, IEnumerable<ConfigurationSettings.ColumnInfoSettings> columns)
		{
			if (columnHost == null) throw new ArgumentNullException("columnHost");
			if (columns == null) throw new ArgumentNullException("columns");
			// Every column is built before Clear, so a null entry or a failing setting throws
			// while the host still keeps its old columns.
			var createdColumns = columns.Select(x => new BindableListViewColumn(x)).ToArray();
			columnHost.Columns.Clear();
			foreach (var column in createdColumns)
				columnHost.Columns.Add(column);
			return createdColumns;
		}

	}
}
