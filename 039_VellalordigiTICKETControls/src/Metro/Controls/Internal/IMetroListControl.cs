/*
 * Lets a themed list control be used through one contract for data binding, item formatting and
 * selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Contract for a themed list control; restates the ListControl members.</summary>
	internal interface IMetroListControl : IMetroControl
	{
		object DataSource { get; set; }
		string DisplayMember { get; set; }
		IFormatProvider FormatInfo { get; set; }
		string FormatString { get; set; }
		bool FormattingEnabled { get; set; }
		/// <summary>
		/// As on ListControl, SelectedIndex is -1 when no item is selected.
		/// </summary>
		int SelectedIndex { get; set; }
		object SelectedValue { get; set; }
		string ValueMember { get; set; }
		/// <summary>
		/// Returns the text shown for an item, taken from DisplayMember and formatted when
		/// FormattingEnabled is set.
		/// </summary>
		string GetItemText(object a);
	}
}
